using JsonFx.Json;

/// <summary>
/// Wraps JsonFx. The request classes still rely on JsonFx's JsonName attribute for their field
/// names.
/// </summary>
public static class JsonUtils
{
    /// <summary>
    /// デシリアライズ実行メソッド
    /// </summary>
    /// <typeparam name="T">出力先クラスの型名</typeparam>
    /// <param name="rawJson">JSON文字列</param>
    /// <returns>指定型にデシリアライズされたクラス</returns>
    public static T Deserialize<T>(string rawJson)
    {
        return JsonReader.Deserialize<T>(rawJson);
    }
    
    /// <summary>
    /// デシリアライズ実行メソッド
    /// </summary>
    /// <param name="rawJson">JSON文字列</param>
    /// <returns>指定型にデシリアライズされたクラス</returns>
    public static object Deserialize(string rawJson)
    {
        // With no target type, JsonFx returns its own generic object graph.
        return JsonReader.Deserialize(rawJson);
    }
    
    /// <summary>
    /// シリアライズ実行メソッド
    /// </summary>
    /// <param name="data">Jsonの元になるデータ</param>
    /// <returns>シリアライズされたJSON文字列</returns>
    public static string Serialize(object data)
    {
        return JsonWriter.Serialize(data);
    }
}
