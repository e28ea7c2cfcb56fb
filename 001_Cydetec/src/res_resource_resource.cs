/// <summary>
/// Holds the reply to a resource request: error text plus one Param with download URL, signature
/// and file metadata. ToString chains the three levels into "name : value" debug lines, printing
/// only the error when result is null.
/// </summary>
public class res_resource_resource : res_base
{
    /// <summary>
	/// ダウンロード用情報
	/// </summary>
    public Param result;

    public res_resource_resource()
    {
    }
	
	public override string ToString()
	{
		if(this.result != null)
		{
			var ret = base.ToString()+"\n";
			ret += this.result.ToString();
			
			return ret;
		}
		return base.ToString();
	}
	
	public class Param
	{
		/// <summary>
		/// 付加情報
		/// </summary>
		public MetaData meta_data;
		
		/// <summary>
		/// 署名
		/// </summary>
		public string sign;
		
		/// <summary>
		/// ダウンロード先URL
		/// </summary>
		public string url;

		public override string ToString()
		{
			string ret = string.Empty;
			// meta_data must be set here; a null value makes this call throw
			// NullReferenceException.
			ret += this.meta_data.ToString();
			ret += "sign : "+this.sign+"\n";
			ret += "url : "+this.url+"\n";
			
			return ret;
		}
	}
	
    /// <summary>
    /// カタログ情報
    /// </summary>
    public class MetaData
    {
        /// <summary>
        /// ダウンロード用ファイルのチェックサム
        /// </summary>
        public string checksum;

        /// <summary>
        /// ダウンロード用ファイルのファイルサイズ
        /// </summary>
        public int size;

        /// <summary>
        /// リソース端末最適化用UIID
        /// </summary>
        public string uiid;
		
		public override string ToString()
		{
			string ret = string.Empty;
			ret += "checksum : "+this.checksum+"\n";
			// Size prints as its decimal ToString, e.g. "size : 2048".
			ret += "size : "+size.ToString()+"\n";
			ret += "uiid : "+this.uiid+"\n";
			
			return ret;
		}
    }
}
