using UnityEngine;
using Cydetec;

/// <summary>
/// マスタデータの参照
/// </summary>
public class DataRef : MonoBehaviour {

	/// <summary>
	/// シングルトン.
	/// </summary>
	private static DataRef instance;

	/// <summary>
	/// ステージマスタ
	/// </summary>
	[SerializeField]
	private StageAsset stages;

	/// <summary>
	/// アチーブメントマスタ
	/// </summary>
	[SerializeField]
	private AchievementAsset achievements;

	/// <summary>
	/// シングルトンにアクセスするためのプロパティ.
	/// </summary>
	/// <value>シングルトンのインスタンス</value>
	public static DataRef Instance {
		get {
			// The tag lookup runs on every access and the cached field is overwritten each time; a
			// missing "data" object makes this throw.
			instance = GameObject.FindGameObjectWithTag("data").GetComponent<DataRef>();
			return instance;
		}
	}

	/// <summary>
	/// ステージマスタ.
	/// </summary>
	/// <value>ステージマスタ</value>
	public StageAsset Stages {
		get { return stages; }
		// The private setter is never called here; values come from the serialized fields set in
		// the editor.
		private set { stages = value; }
	}

	/// <summary>
	/// アチーブメントマスタ.
	/// </summary>
	/// <value>アチーブメントマスタ</value>
	public AchievementAsset Achievements {
		get { return achievements; }
		private set { achievements = value; }
	}
}
