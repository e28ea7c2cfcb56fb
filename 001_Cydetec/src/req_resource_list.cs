/*
 * Builds a "list" request whose one params entry, serialized as JSON "params", carries the app id,
 * device and app revision.
 */
using JsonFx.Json;

public class req_resource_list : req_base
{
    /// <summary>
    /// commonパラメータの加算用変数
    /// </summary>
    [JsonName("params")]
    public param_resource_list[] send_params;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public req_resource_list()
        : base("list")
    {
        send_params = new param_resource_list[1];
        send_params[0] = new param_resource_list();
    }
}
