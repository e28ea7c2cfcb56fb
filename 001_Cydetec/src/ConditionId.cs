/// <summary>
/// Numbers the status conditions from 0 to 22; None is 0 and so the default, and each up/down pair
/// sits on adjacent values.
/// </summary>
public enum ConditionId
{
	None = 0,
	Dead = 1,
	Sleep = 2,
	Bind = 3,
	Groggy = 4,
	Dazzle = 5,
	Anger = 6,
	Careless = 7,
	Power_up = 8,
	Power_down = 9,
	Technic_up = 10,
	Technic_down = 11,
	Defence_up = 12,
	Defence_down = 13,
	Speed_up = 14,
	Speed_down = 15,
	Preemptive_attack = 16,
	Zanzouken = 17,
	Zanzouken_2 = 18,
	Zanzouken_max = 19,
	Wolf_man = 20,
	Carrot = 21,
	Erotic = 22,
}
