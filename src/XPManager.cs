/*
 * Keeps mission and bonus XP and the fixed amounts for landings, seat belts and penalties; award
 * methods change BonusXP through its property and return the amount applied.
 */
using UnityEngine;

public class XPManager : Singleton<XPManager> {
	
	public static int landingWithHelpXP = 200;
	public static int landingWithoutHelpXP = 500;

	private int missionXP;
	private int bonusXP;

	private int constantXP = 1000;
	private int landingOnNightXP = 200;
	private int[] landingBonus = new int[] {100, 300, 500};
	private int xpPenalty = 100;

	private int bonusForSeatBelt = 100;

	public int MissionXP{
		get
		{
			return missionXP;
		}
		set
		{
			// Adds the constant 1000, e.g. 250 stores 1250; Initialize writes the field directly
			// without it.
			missionXP = constantXP + value;

		}
	}

	public int BonusXP{
		get
		{
			// Negative totals read as 0, so after a penalty from 50 (stored -50) the next += 100
			// stores 100.
			return bonusXP > 0? bonusXP: 0;
		}
		set
		{
			bonusXP = value;
		}
	}

	public int BonusXPNightLanding{
		get
		{
			return landingOnNightXP;
		}
	}

	public int AddBonusXP ()
	{
		BonusXP += bonusForSeatBelt;
		return bonusForSeatBelt;
	}

	public void Initialize(int _missionXP, int _bonusXP)
	{
		missionXP = _missionXP;
		bonusXP = _bonusXP;
	}

	public int XPPenalty()
	{
		BonusXP -= xpPenalty;
		return xpPenalty;
	}

	public int LandingBonus(int star)
	{
		// star must be 3, 4 or 5, giving 100, 300 or 500; other values throw
		// IndexOutOfRangeException.
		BonusXP += landingBonus[star - 3];
		return landingBonus[star - 3];
	}

	public int GetLandingBonus(LandingType type)
	{
		if(type == LandingType.Guided)
			return landingWithHelpXP;
		if(type == LandingType.NoHelp)
			return landingWithoutHelpXP;
		return 0;
	}
}
