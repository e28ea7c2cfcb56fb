using Cydetec;

/// <summary>
/// The build's version, kept in version.bin from one start to the next.
/// </summary>
public static class VersionInfo
{
	static readonly string SaveFile = "version.bin";

	/// <summary>
	/// True when the build's version is not the one stored at the last start (or none is stored);
	/// the build's version is then stored, so the next start answers false.
	/// </summary>
	public static bool IsVersionChanged()
	{
		string stored;
		if (CydetecFile.ReadObfuscation(SaveFile, out stored) && stored == MiTUtility.BundleVersion) {
			return false;
		}
		CydetecFile.WriteObfuscation(SaveFile, MiTUtility.BundleVersion);
		return true;
	}
}
