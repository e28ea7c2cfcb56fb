using UnityEngine;

/// <summary>
/// Parameters for requesting a single resource.
/// </summary>
public class param_resource_resource : param_base
{
    /// <summary>
    /// リソースProductID
    /// </summary>
    public string product_id;

    /// <summary>
    /// 端末のユニークID(UIID)
    /// </summary>
    public string uiid;

    /// <summary>
    /// リソースのリビジョン
    /// 初回の場合は0を指定します
    /// </summary>
    public string resource_rev;

    /// <summary>
    /// 署名前のデータ(base64 urlエンコード)
    /// </summary>
    public string signedData;

    /// <summary>
    /// 署名データ  (base64 urlエンコード)
    /// </summary>
    public string signature;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="product_id">リソースProductID</param>
    /// <param name="resource_rev">リソースリビジョン</param>
    public param_resource_resource(string product_id, int resource_rev)
    {
        this.product_id = product_id;
        // Each request carries this device's unique identifier.
        uiid = SystemInfo.deviceUniqueIdentifier;
        // The revision is sent as a string. Purchase requests pass 0, the first-download value.
        this.resource_rev = resource_rev.ToString();
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="product_id">リソースProductID</param>
    /// <param name="resource_rev">リソースリビジョン</param>
    /// <param name="receipt">システム課金からのレシート</param>
    public param_resource_resource(string product_id, int resource_rev, string receipt)
     : this(product_id, resource_rev)
    {
    }
}
