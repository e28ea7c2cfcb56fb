/// <summary>
/// Holds the reply to a resource list request: the error from res_base plus an array of resource
/// entries. ToString produces debug text, the error line and, when result is present, each entry's
/// fields one per line in "name : value" form.
/// </summary>
public class res_resource_list : res_base
{
    /// <summary>
    /// Resource情報
    /// </summary>
    public Param[] result;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public res_resource_list()
    {
    }
	
	public override string ToString()
	{
		if(this.result != null)
		{
			var ret = base.ToString()+"\n";
			// Entries are appended with no separator beyond each one's trailing newline.
			foreach(var param in this.result)
			{
				ret += param.ToString();
			}
			
			return ret;
		}
		return base.ToString();
	}

    /// <summary>
    /// Resource情報
    /// </summary>
    public class Param
    {
        /// <summary>
        /// リソースProductID
        /// </summary>
        public string product_id;

        /// <summary>
        /// リソースID
        /// </summary>
        public string resource_id;

        /// <summary>
        /// リソースのリビジョン(int)
        /// </summary>
        public string resource_rev;

        /// <summary>
        /// リソースの名称
        /// </summary>
        public string resource_name;

        /// <summary>
        /// リソースのファイルサイズ
        /// </summary>
        public int file_size;

        /// <summary>
        /// リソースのアイコン
        /// </summary>
        public bool icon;

        /// <summary>
        /// attribute
        /// </summary>
        public string attribute;
		
		public override string ToString()
		{
			string ret = string.Empty;
			ret += "productid : "+this.product_id+"\n";
			ret += "resource_id : "+this.resource_id+"\n";
			ret += "resource_rev : "+this.resource_rev+"\n";
			ret += "resource_name : "+this.resource_name+"\n";
			// Numbers and flags go through ToString, so icon true prints as "icon : True"; null
			// strings print as empty.
			ret += "file_size : "+file_size.ToString()+"\n";
			ret += "icon : "+icon.ToString()+"\n";
			ret += "attribute : "+this.attribute+"\n";
			
			return ret;
		}
    }
}
