/*
 * Models one board piece as a color plus a type. Its == operator decides whether two pieces match:
 * blocked or stone-like types, frozen contagious pieces and the Black or White colors never match,
 * and otherwise the colors decide. Predicates sort types by whether they drop, break, move, can be
 * infected or can be upgraded. Static helpers convert between types and level-file letters, map
 * color letters to numbers depending on Player's constellation mode, and pick random enum values.
 */
using System;
using UnityEngine;


[System.Serializable]
public class Gem
{

	public Gem()
	{
	}

	public Gem(Gem g)
	{
		this.gemType = g.gemType;
		this.gemColor = g.gemColor;
	}

	/// <summary>
	/// The integer is cast straight to GemColorEnum with no range check, and the type defaults to
	/// Regular.
	/// </summary>
	public Gem(int gemColor)
	{
		this.gemColor = (GemColorEnum)gemColor;
		this.gemType = GemTypeEnum.Regular;
	}

	public Gem(GemColorEnum c, GemTypeEnum t)
	{
		gemColor = c;
		gemType = t;
	}

	public Gem(int gemColor, int tip)
	{
		this.gemColor = (GemColorEnum)gemColor;
		this.gemType = (GemTypeEnum)tip;
	}

	/// <summary>
	/// The type comes from a one-letter code, and an unknown letter gives Regular.
	/// </summary>
	public Gem(int gemColor, string tip)
	{
		this.gemColor = (GemColorEnum)gemColor;
		this.gemType = ReverseFromToChar(tip);
	}

	/// <summary>
	/// The public fields are the serialized state; the properties below read and write these same
	/// fields.
	/// </summary>
	public GemColorEnum gemColor;
	public GemTypeEnum gemType;

	public GemColorEnum GemColor
	{
		get{ return gemColor;}
		set{ gemColor = value;}
	}

	public GemTypeEnum GemType
	{
		get{ return gemType;}
		set{ gemType = value; }
	}
    
    /// <summary>
    /// Two Regular pieces of the same color match, while a Stone of that color matches nothing.
    /// Because of this, g == g is false for any blocked type, Black or White piece.
    /// </summary>
    public static bool operator == (Gem g1, Gem g2)
    {
		if(g1.gemType == GemTypeEnum.DeadMoveThrough ||
		   g1.gemType == GemTypeEnum.Dead ||
           g1.gemType == GemTypeEnum.Contagious ||
           g1.gemType == GemTypeEnum.Stone ||
           g1.gemType == GemTypeEnum.Stone2 ||
           g1.gemType == GemTypeEnum.Stone3 ||
		   g1.gemType == GemTypeEnum.MagicBreaker)
        {
			return false;
		}

		if(g2.gemType == GemTypeEnum.DeadMoveThrough ||
		   g2.gemType == GemTypeEnum.Dead ||
           g2.gemType == GemTypeEnum.Contagious ||
           g2.gemType == GemTypeEnum.Stone ||
           g2.gemType == GemTypeEnum.Stone2 ||
           g2.gemType == GemTypeEnum.Stone3 ||
		   g2.gemType == GemTypeEnum.MagicBreaker)
        {
			return false;
		}

        // 冻结的不能连线
        if (g1.gemType == GemTypeEnum.FrozenContagious || g2.gemType == GemTypeEnum.FrozenContagious)
        {
            return false;
        }

		// Colors are checked only after both types have passed the blocked-type checks.
		if(g1.GemColor == GemColorEnum.Black || g2.GemColor == GemColorEnum.Black)
		{
        	return false;
		}

		if(g1.GemColor == GemColorEnum.White || g2.GemColor == GemColorEnum.White)
		{
			return false;
		}
		return	g1.gemColor == g2.gemColor;
	}

    public static bool operator != (Gem g1, Gem g2)
    {
		return !(g1 == g2);
    }

    /// <summary>
    /// Equals uses the matching rule above, not identity or full field equality.
    /// </summary>
    public override bool Equals(object obj)
    {
		return this == (Gem)obj;
    }

    public override int GetHashCode()
    {
		return base.GetHashCode();
    }

    //PUBLIC

	public bool CanBeContagious()
	{
		// Only these seven types can be turned contagious; every other type returns false.
		if(gemType == GemTypeEnum.Chameleon || gemType == GemTypeEnum.Regular || gemType == GemTypeEnum.SpecialVertical || gemType == GemTypeEnum.SpecialHorizontal || 
            gemType == GemTypeEnum.Bomb || gemType == GemTypeEnum.SpecialSuper || gemType == GemTypeEnum.SpecialCross)
			return true;
		else
			return false;
	}

	public bool CanBeTurnedIntoSpecial()
	{
		// Only plain and chameleon pieces can be upgraded into special pieces.
		if(gemType == GemTypeEnum.Regular || gemType == GemTypeEnum.Chameleon)
			return true;
		else
			return false;
	}

	public bool CanDrop()
	{
		// The three stones and Dead stay in place. DeadMoveThrough is not excluded, so it can
		// drop.
		return (gemType != GemTypeEnum.Stone && 
		        gemType != GemTypeEnum.Stone2 && 
		        gemType != GemTypeEnum.Stone3 && 
		        gemType != GemTypeEnum.Dead);
	}

	public static int ConvertCharColorToNumber(char type)
	{
        // 如果是星座中为12星座
        if (elSingleton<Player>.Instance.m_constellation >= 6)
        {
            switch (type)
            {
                case 'A': return 6;
                case 'B': return 7;
                case 'C': return 8;
                case 'D': return 9;
                case 'E': return 10;
                case 'F': return 11;

                case 'M': return 12;
                case 'N': return 13;
            }
            return 0;
        }
        else // 6星座
        {
            switch (type)
            {
                case 'A': return 0;
                case 'B': return 1;
                case 'C': return 2;
                case 'D': return 3;
                case 'E': return 4;
                case 'F': return 5;

                case 'M': return 12;
                case 'N': return 13;
            }
            return 0;
        }
	}

	/// <summary>
	/// The result is the letter ReverseFromToChar reads back. Types with no case here, such as
	/// Bomb2, become "N", which reads back as None.
	/// </summary>
	public static string ConvertToChar(GemTypeEnum type)
	{
		switch(type)
		{
            case GemTypeEnum.Regular: return "R";                       // 缺失寸心光线
            case GemTypeEnum.SpecialVertical: return "V";               // 垂直光线
            case GemTypeEnum.SpecialHorizontal: return "H";             // 水平光线
            case GemTypeEnum.Bomb: return "B";                          // 炸弹
            case GemTypeEnum.Frozen: return "F";                        // 冻结
            case GemTypeEnum.SpecialSuper: return "S";                  // 黑白棋子
            case GemTypeEnum.Contagious: return "C";                    // 污染棋子
            case GemTypeEnum.Stone: return "1";                         // 岩石，需要消除3次
            case GemTypeEnum.Stone2: return "2";                        // 岩石，需要消除2次
            case GemTypeEnum.Stone3: return "3";                        // 岩石，需要消除1次
            case GemTypeEnum.DeadMoveThrough: return "M";               // 石头
            case GemTypeEnum.Dead: return "D";                          // 石头无法交换
            case GemTypeEnum.DropDown: return "A";                      // 雪块
            case GemTypeEnum.MagicBreaker: return "Y";                  // 魔法破障棋子
            case GemTypeEnum.None: return "N";                          // 死亡点
            case GemTypeEnum.KillerBomb: return "K";                    // 5连炸弹
            case GemTypeEnum.FrozenKillerBomb: return "U";              // 冻结的5连炸弹
            case GemTypeEnum.Rocket: return "O";                        // T，L
            case GemTypeEnum.Chameleon: return "L";                     // 变色龙棋子，吃冻结的
            case GemTypeEnum.FrozenVertical: return "E";                // 垂直焰火
            case GemTypeEnum.FrozenHorizontal: return "G";              // 水平焰火
            case GemTypeEnum.SpecialCross: return "J";                  // 十字
            case GemTypeEnum.FrozenContagious: return "I";              // 冻结的污染棋子
            case GemTypeEnum.Mystical: return "P";                      // 龙
            case GemTypeEnum.Prize: return "Q";                         // 奖章
            default: return "N";
		}
	}

	public bool Destroyable()
	{
		// Dead, DeadMoveThrough, Frozen, FrozenKillerBomb and DropDown cannot be destroyed; every
		// other type can.
		return (gemType != GemTypeEnum.Dead && gemType != GemTypeEnum.DeadMoveThrough && gemType != GemTypeEnum.Frozen && 
            gemType != GemTypeEnum.FrozenKillerBomb && gemType != GemTypeEnum.DropDown);
	}

	public bool IsDead()
	{
		// Both kinds of dead piece count as dead.
		if(gemType == GemTypeEnum.Dead || gemType == GemTypeEnum.DeadMoveThrough )
			return true;
		else
			return false;
	}

	public bool IsLikeStone()
	{
        // This is wider than IsStone: it adds Dead, Contagious and the frozen types to the three
        // stone stages.
        if (gemType == GemTypeEnum.Stone || 
            gemType == GemTypeEnum.Stone2 || 
            gemType == GemTypeEnum.Stone3 || 
            gemType == GemTypeEnum.Dead || 
            gemType == GemTypeEnum.Contagious || 
            gemType == GemTypeEnum.Frozen || 
            gemType == GemTypeEnum.FrozenKillerBomb || 
            gemType == GemTypeEnum.FrozenHorizontal || 
            gemType == GemTypeEnum.FrozenVertical || 
            gemType == GemTypeEnum.FrozenContagious
            )
			return true;
		else
			return false;
	}

	public bool IsSpecial()
	{
		// Only SpecialSuper counts as special here; line and bomb types are covered by
		// IsSpecialMinor.
		return (gemType == GemTypeEnum.SpecialSuper);
	}

    // 是否特殊消除宝石，危险模式必须选限制棋子
	public bool IsSpecialMinor()
	{
        // These are the line, bomb, cross and frozen line types.
        if (gemType == GemTypeEnum.SpecialHorizontal ||
            gemType == GemTypeEnum.SpecialVertical || 
            gemType == GemTypeEnum.Bomb || 
            gemType == GemTypeEnum.FrozenVertical ||
            gemType == GemTypeEnum.FrozenHorizontal || 
            gemType == GemTypeEnum.SpecialCross ||
            gemType == GemTypeEnum.Bomb2 ||
            gemType == GemTypeEnum.Bomb5)
			return true;
		else
			return false;
	}

	public bool IsStone()
	{
		if(gemType == GemTypeEnum.Stone || gemType == GemTypeEnum.Stone2 || gemType == GemTypeEnum.Stone3)
			return true;
		else
			return false;
	}

	public bool Movable()
	{
        // Any type not listed, such as a stone, Dead, Contagious or a frozen type, cannot be
        // moved.
        if (gemType == GemTypeEnum.Chameleon || 
            gemType == GemTypeEnum.KillerBomb || 
            gemType == GemTypeEnum.Regular || 
            gemType == GemTypeEnum.Rocket || 
            gemType == GemTypeEnum.SpecialSuper || 
            gemType == GemTypeEnum.MagicBreaker || 
            gemType == GemTypeEnum.SpecialHorizontal || 
            gemType == GemTypeEnum.SpecialVertical || 
            gemType == GemTypeEnum.Bomb || 
            gemType == GemTypeEnum.DropDown || 
            gemType == GemTypeEnum.SpecialCross || 
            gemType == GemTypeEnum.Mystical || 
            gemType == GemTypeEnum.Prize || 
            gemType == GemTypeEnum.Bomb2 || 
            gemType == GemTypeEnum.Bomb5)
			return true;
		else
			return false;
	}

	public static T RandomEnum<T>()
	{
		// The integer overload of Random.Range excludes its maximum, so any declared value is
		// picked with equal chance.
		Array temp = Enum.GetValues(typeof(T));
		return ((T)temp.GetValue( UnityEngine.Random.Range(0,temp.Length)));
	}

	public static T RandomEnum<T>(int minRange, int maxRange)
	{
		Array temp = Enum.GetValues(typeof(T));
		
		// The bounds are clamped into the range of declared values; for an enum with 14 values,
		// the range (-2, 20) becomes Range(0, 14).
		int min = minRange >= 0 ? minRange : 0;
		int max = maxRange <= temp.Length ? maxRange : temp.Length;
		return ((T)temp.GetValue( UnityEngine.Random.Range(min, max)));
	}

	public static GemTypeEnum ReverseFromToChar(string type)
	{
		switch(type)
		{
            case "R": return GemTypeEnum.Regular;                       // 缺失寸心光线
            case "V": return GemTypeEnum.SpecialVertical;               // 垂直光线
            case "H": return GemTypeEnum.SpecialHorizontal;             // 水平光线
            case "B": return GemTypeEnum.Bomb;                          // 炸弹
            case "F": return GemTypeEnum.Frozen;                        // 冻结
            case "S": return GemTypeEnum.SpecialSuper;                  // 黑白棋子
            case "C": return GemTypeEnum.Contagious;                    // 污染棋子
            case "1": return GemTypeEnum.Stone;                         // 岩石，需要消除3次
            case "2": return GemTypeEnum.Stone2;                        // 岩石，需要消除2次
            case "3": return GemTypeEnum.Stone3;                        // 岩石，需要消除1次
            case "M": return GemTypeEnum.DeadMoveThrough;               // 石头
            case "D": return GemTypeEnum.Dead;                          // 石头无法交换
            case "A": return GemTypeEnum.DropDown;                      // 雪块
            case "Y": return GemTypeEnum.MagicBreaker;                  // 魔法破障棋子
            case "N": return GemTypeEnum.None;                          // 死亡点
            case "K": return GemTypeEnum.KillerBomb;                    // 5连炸弹
            case "U": return GemTypeEnum.FrozenKillerBomb;              // 冻结的5连炸弹
            case "O": return GemTypeEnum.Rocket;                        // T，L
            case "L": return GemTypeEnum.Chameleon;                     // 变色龙棋子，吃冻结的
            case "E": return GemTypeEnum.FrozenVertical;                // 垂直焰火
            case "G": return GemTypeEnum.FrozenHorizontal;              // 水平焰火
            case "J": return GemTypeEnum.SpecialCross;                  // 十字
            case "I": return GemTypeEnum.FrozenContagious;              // 冻结的污染棋子
            case "P": return GemTypeEnum.Mystical;                      // 龙
            case "Q": return GemTypeEnum.Prize;                         // 奖章
            default: return GemTypeEnum.Regular;
		}
	}

	/// <summary>
	/// Maps a collect-goal letter to its type; an unknown letter gives All.
	/// </summary>
	public static CollectTypeEnum ReverseTypeFromToChar(string type)
	{
		switch(type)
		{
		case "A": return CollectTypeEnum.All;
		case "Q": return CollectTypeEnum.SpecialVerticalOrSpecialHorizontal;
		case "H": return CollectTypeEnum.SpecialHorizontal;
		case "V": return CollectTypeEnum.SpecialVertical;
		case "S": return CollectTypeEnum.SpecialSuper;
		case "B": return CollectTypeEnum.Bomb;
		case "T": return CollectTypeEnum.Stone;
		}
		return CollectTypeEnum.All;
	}

	public void SetValue()
	{
		// The type is random too, so this can produce None, stones or any other type.
		gemColor = Gem.RandomEnum<GemColorEnum>();
		gemType = Gem.RandomEnum<GemTypeEnum>();
	}

	public void SetValue(int gemColor)
	{
		this.gemColor = (GemColorEnum)gemColor;
		gemType = GemTypeEnum.Regular;
	}

	public void SetValue(int gemColor, GemTypeEnum gemtype)
	{
		this.gemColor = (GemColorEnum)gemColor;
		gemType = gemtype;
	}

	public override string ToString()
	{
		return "Boja Gema: " + gemColor.ToString() + "\nTip Gema: " + gemType.ToString();
	}

	/// <summary>
	/// Signs are paired onto six shared display colors, White and Black both show gray, and any
	/// other value shows white.
	/// </summary>
	public Color VratiBoju()
	{
        switch (gemColor)
        {
            case GemColorEnum.scorpio: return new Color(0.8f, 0.2f, 0.2f); // Red
            case GemColorEnum.Aries: return new Color(0.8f, 0.2f, 0.2f);
            case GemColorEnum.aquarius: return new Color(0.0f, 0.6f, 1.0f); // Cyan
            case GemColorEnum.Pisces: return new Color(0.0f, 0.6f, 1.0f);
            case GemColorEnum.sagittarius: return new Color(0.2f, 0.8f, 0.2f); // Green
            case GemColorEnum.Cancer: return new Color(0.2f, 0.8f, 0.2f);
            case GemColorEnum.Leo: return new Color(0.9f, 0.9f, 0.1f); // Yellow
            case GemColorEnum.Taurus: return new Color(0.9f, 0.9f, 0.1f);
            case GemColorEnum.Gemini: return new Color(1.0f, 0.5f, 0.0f); // Orange
            case GemColorEnum.Capricornus: return new Color(1.0f, 0.5f, 0.0f);
            case GemColorEnum.Libra: return new Color(1.0f, 0.0f, 1.0f); // Purple 紫色
            case GemColorEnum.virgo: return new Color(1.0f, 0.0f, 1.0f);
            case GemColorEnum.White: return Color.gray;
            case GemColorEnum.Black: return Color.gray;
            default: return Color.white;
        }
	}
}
