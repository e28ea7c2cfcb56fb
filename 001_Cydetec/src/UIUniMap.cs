using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cydetec;

/// <summary>
/// クリック可能なタイルマップ
/// </summary>
public class UIUniMap : UIView {

    /// <summary>
    /// クリック通知引数
    /// </summary>
    /// <param name="map">クリックされたマップ</param>
    /// <param name="tx">タイル座標X</param>
    /// <param name="ty">タイル座標Y</param>
    public delegate void ClickedDelegate(UIUniMap map, int tx, int ty);
    /// <summary>
    /// タイル上で押し続けた通知引数
    /// </summary>
    /// <param name="map">プレスされたマップ</param>
    /// <param name="tx">タイル座標X</param>
    /// <param name="ty">タイル座標Y</param>
    /// <param name="time">プレスした時間</param>
    public delegate void PressingDelegate(UIUniMap map, int tx, int ty, float time);

    /// <summary>
    /// タイルクリック通知のイベント
    /// </summary>
    public event ClickedDelegate TileClicked;
    /// <summary>
    /// タイル上で押し続けたイベント
    /// </summary>
    public event PressingDelegate TilePressing;

    /// <summary>
    /// マップ名(シーン名)を取得
    /// </summary>
    /// <value>マップ名。シーン名と一致する</value>
    public string MapName { get; private set; }
    /// <summary>
    /// 何ドット単位でタイルが作られているか取得する
    /// </summary>
    public Vector2 TileSize { get; private set; }

    /// <summary>
    /// マップの横幅
    /// </summary>
    /// <value>ドット単位での横幅</value>
    public override float Width {
        get {
            float width = 0;
            // Widest layer wins, so layers of different sizes give the extent of the largest; with
            // no layers loaded yet the width is 0.
            layers.ForEach(l => width = Mathf.Max(width, l.Width));
            return width;
        }
    }
    /// <summary>
    /// マップの高さ
    /// </summary>
    /// <value>ドット単位での高さ</value>
    public override float Height {
        get {
            float height = 0;
            layers.ForEach(l => height = Mathf.Max(height, l.Height));
            return height;
        }
    }
    /// <summary>
    /// レイヤー内でのマップの横幅
    /// </summary>
    /// <value>ドット単位での横幅</value>
    public int LayerWidth {
        get {
            int width = 0;
            // Same max rule as Width, but in layer cells rather than dots; the float size is
            // truncated, so 12.9 counts as 12.
            layers.ForEach(l => width = Mathf.Max(width, (int)l.LayerSize.x));
            return width;
        }
    }
    /// <summary>
    /// レイヤー内でのマップの高さ
    /// </summary>
    /// <value>ドット単位での高さ</value>
    public int LayerHeight {
        get {
            int height = 0;
            layers.ForEach(l => height = Mathf.Max(height, (int)l.LayerSize.y));
            return height;
        }
    }

    /// <summary>
    ///レイヤーリスト
    /// </summary>
    private List<UniLayer> layers = new List<UniLayer>();

    /// <summary>
    /// 名前からレイヤーを取得する
    /// </summary>
    /// <returns>取得するレイヤー</returns>
    /// <param name="name">レイヤー名</param>
    public UniLayer GetLayer(string name) {
        // Layer names are not checked for uniqueness; if two layers share a name, the first one
        // added is returned. A missing layer gives null.
        return layers.Find(l => l.name == name);
    }

    /// <summary>
    /// タイルの座標から世界座標への変換
    /// </summary>
    /// <returns>世界座標X</returns>
    /// <param name="tx">タイル座標X</param>
    public float ToWorldX(int tx) {
        // Returns the tile centre, not its corner: tx 3 with 32-dot tiles gives 3*32+16 = 112.
        return tx * TileSize.x + TileSize.x / 2;
    }

    /// <summary>
    /// タイルの座標から世界座標への変換
    /// </summary>
    /// <returns>世界座標Y</returns>
    /// <param name="ty">タイル座標Y</param>
    public float ToWorldY(int ty) {
        return ty * TileSize.y + TileSize.y / 2;
    }

    /// <summary>
    /// シーンからマップを生成し、読み込みが完了したら
    /// コールバック関数を呼び出す
    /// </summary>
    /// <returns>生成したUIUniMap</returns>
    /// <param name="name">シーン名</param>
    /// <param name="x">位置X</param>
    /// <param name="y">位置Y</param>
    /// <param name="z">位置Z</param>
    /// <param name="callback">生成完了時のコールバック</param>
    public static UIUniMap CreateUniMap(string name, float x, float y, float z, Action<UIUniMap> callback) {

        // 生成する
        UIUniMap map = new GameObject("UIUniMap").AddComponent<UIUniMap>();

        // マップ名と位置を設定する
        map.MapName = name;
        map.Position = new Vector3(x, y, z);
        // TileSize starts at zero and only grows in WaitLayers, so tile conversions before the
        // callback divide by zero.
        map.TileSize = Vector2.zero;

        // マップのシーンを読み込む
        Application.LoadLevelAdditive(name);
        // The level loads additively on a later frame, so layers are collected in a coroutine and
        // the map is not ready when this returns.
        map.StartCoroutine(map.WaitLayers(callback));
        return map;
    }

    /// <summary>
    /// シーンからレイヤーが読み込まれるのを待ち、
    /// 終了すれば、コリジョンを生成する
    /// </summary>
    /// <returns>処理コルーチン</returns>
    /// <param name="callback">生成完了時のコールバック</param>
    private IEnumerator WaitLayers(Action<UIUniMap> callback) {

        // レイヤーの挿入などは生成に間隔を空けたほうがよい
        yield return null;

        // レイヤーを検索して取り込む
        foreach (var layer in FindObjectsOfType(typeof(TileLayer)) as TileLayer[]) {

            // レイヤーをコピーしてマップに登録
            UniLayer newLayer = UniLayer.CreateLayer(layer);
            // Reparenting keeps the world position, and then the map's own offset is added, so
            // each layer moves by the map position relative to where the scene put it.
            newLayer.transform.parent = transform;
            newLayer.transform.localPosition += transform.localPosition;
            layers.Add(newLayer);

            // タイルは一番大きいものに合わせる
            float tx = Mathf.Max(TileSize.x, newLayer.TileSize.x);
            // Each axis is maxed on its own, so a 16x32 layer and a 32x16 layer give a 32x32 grid.
            float ty = Mathf.Max(TileSize.y, newLayer.TileSize.y);
            TileSize = new Vector2(tx, ty);
        }

        // マップのマネージャーとデバッグ用に持ってきたカメラを削除する
        foreach (var manager in FindObjectsOfType(typeof(UniTileManager)) as UniTileManager[]) {
            // These are deleted only after their layers were copied above, since the copies are
            // taken from the loaded scene objects.
            Destroy(manager.gameObject);
        }
        // Only root-level cameras tagged MainCamera are removed; a camera nested under another
        // object is kept.
        foreach (var obj in GameObject.FindGameObjectsWithTag("MainCamera").Where(o => o.transform.parent == null)) {
            DestroyImmediate(obj);
        }

        // コリジョンを作る
        CreateCollider(Width / 2, Height / 2, Width, Height);

        // コールバックを評価
        if (callback != null)
            callback(this);
    }

    /// <summary>
    /// UIViewのクリックイベントがスーパークラスから通知される
    /// 通知が送られてきたら、タイルクリック通知のイベントを通知する
    /// </summary>
    /// <param name="v">ローカル座標のクリック位置</param>
    /// <param name="hit">ヒットかどうか</param>
    protected override void OnClicked(Vector2 v, bool hit) {
        // Truncation toward zero maps both -0.5 and 0.5 tiles to tile 0, so clicks just left of or
        // below the origin report tile 0, not -1.
        if (hit && TileClicked != null)
            TileClicked(this, (int)(v.x / TileSize.x), (int)(v.y / TileSize.y));
    }

    /// <summary>
    /// UIViewのタイル押し続けイベントがスーパークラスから通知される
    /// 通知が送られてきたら、マップ上で押されたことを通知する
    /// </summary>
    /// <param name="v">ローカル座標のクリック位置</param>
    /// <param name="time">プレスした時間</param>
    protected override void OnPressingArea(Vector2 v, float time) {

        if (TilePressing != null)
            TilePressing(this, (int)(v.x / TileSize.x), (int)(v.y / TileSize.y), time);

    }

    /// <summary>
    /// レイヤーにタイルが登録されているか判定する
    /// </summary>
    /// <returns>登録されていればtrue</returns>
    /// <param name="x">タイルX座標</param>
    /// <param name="y">タイルY座標</param>
    public bool HasBox(int x, int y) {
        // Returns true if any layer has a box at the cell; layers are not treated as overriding
        // each other.
        return layers.Exists(l => l.HasBox(x, y));
    }
}
