using Cydetec;

public partial class OptionScreen
{
    /// <summary>
    /// Runs once the "setting" scene has loaded. Its views are not joined to the handlers yet: the
    /// names the scene gives them are not known here.
    /// </summary>
    private void OnSceneLoaded(UIPanel panel)
    {
    }
}
