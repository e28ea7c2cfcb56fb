/*
 * Builds a "resource" request for one product, taking the id and revision from a list response or,
 * on purchase, revision 0.
 */
using JsonFx.Json;

public class req_resource_resource : req_base
{
	[JsonName("params")]
	public param_resource_resource[] send_params;
	
	public req_resource_resource(res_resource_list.Param response_param) : base("resource")
	{
        send_params = new param_resource_resource[1];
		// int.Parse throws if the listed revision is not an integer string.
		send_params[0] = new param_resource_resource(response_param.product_id, int.Parse(response_param.resource_rev));
	}
	
	/// <summary>
	/// 課金ボタンを押下したときに送信する用のコンストラクタ
	/// </summary>
	public req_resource_resource(string product_id, string receipt) : base("resource")
	{
        send_params = new param_resource_resource[1];
		send_params[0] = new param_resource_resource(product_id, 0, receipt);
	}
}
