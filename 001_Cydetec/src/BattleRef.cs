/*
 * Unity component that holds references to each serialized battle data table, reached through a
 * static Instance that the data classes read when they first load.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleRef : MonoBehaviour
{
	
	public SerializeBattleActionData			battleActionData;
	public SerializeBattleActionPatternData		battleActionPatternData;
	public SerializeBattleConditionData			battleConditionData;
	public SerializeBattlePositionData			battlePositionData;
	public SerializeEncountConditionData		encountConditionData;
	public SerializeEncountData					encountData;
	public SerializeEnemyGroupData				enemyGroupData;
	public SerializeStrongPointRate				strongPointRate;
	
	static BattleRef instance = null;
	public static BattleRef Instance
	{
		get{
			if( instance == null )
			{
				// Cached after the first lookup; needs a GameObject tagged battle_res with a
				// BattleRef component in the scene.
				instance = GameObject.FindGameObjectWithTag("battle_res").GetComponent<BattleRef>();
			}
			return instance;
		}
	}
}
