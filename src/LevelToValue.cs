/*
 * Turns a stage number into monster HP, attack and candy amounts as BigFloat values built from
 * PowValue powers. Each stat keeps a one-entry cache of the last stage number and its base value
 * in static fields. The value is recomputed when the stage changes or when the stored number
 * equals CET.getInt(NCE.int0). The random spread from getRandom0_7To1_3 is applied after the cache
 * lookup, so repeated calls for one stage return different values.
 */
using UnityEngine;

public class LevelToValue
{
    public LevelToValue()
    {
    }

    static EInt _cachedStageNoForStageRate = new EInt();
    static BigFloat _cachedStageRate = new BigFloat();
    static EInt _cachedStageNoForMonsterHp = new EInt();
    static BigFloat _cachedStageMonsterHp = new BigFloat();

    static EInt _cachedStageNoForMonsterAtk = new EInt();
    static BigFloat _cachedStageMonsterAtk = new BigFloat();

    static EInt _cachedStageNoForMonsterCandy = new EInt();
    static BigFloat _cachedStageMonsterCandy = new BigFloat();

    public static BigFloat getStageRate(int tStageNo)
    {
        // Three growth terms multiply: one per stage after the first, one per full NCE.int5 block
        // and one per full NCE.int10 block. The divisions are integer, so the last two terms rise
        // only at block boundaries.
        if (_cachedStageNoForStageRate.Value == CET.getInt(NCE.int0) || _cachedStageNoForStageRate.Value != tStageNo)
        {
            _cachedStageRate = PowValue.getPowValue(CET.getFloatBig(NCE.float1_1), tStageNo - CET.getInt(NCE.int1));
            _cachedStageRate *= PowValue.getPowValue(CET.getFloatBig(NCE.float1_1), tStageNo / CET.getInt(NCE.int5));
            _cachedStageRate *= PowValue.getPowValue(CET.getFloatBig(NCE.float1_1), tStageNo / CET.getInt(NCE.int10));

            _cachedStageNoForStageRate.Value = tStageNo;
        }

        return _cachedStageRate;
    }

    public static BigFloat getStageMonsterHp(int tStageNo)
    {
        if (_cachedStageNoForMonsterHp.Value == CET.getInt(NCE.int0) || _cachedStageNoForMonsterHp.Value != tStageNo)
        {
            // This calls getStageRate, whose own cache is also replaced when the stage differs, so
            // alternating between two stages recomputes both values every time.
            _cachedStageMonsterHp = CET.getFloatBig(NCE.float100) * getStageRate(tStageNo);
            _cachedStageNoForMonsterHp.Value = tStageNo;
        }

        return _cachedStageMonsterHp * new BigFloat(RandomValue.getRandom0_7To1_3());
    }

    public static BigFloat getBossHpRate(int tStageNo)
    {
        return new BigFloat(CET.getFloat(NCE.float10)) * PowValue.getPowValue(CET.getFloatBig(NCE.float1_1), tStageNo / CET.getInt(NCE.int5));
    }

    public static BigFloat getStageMonsterAtk(int tStageNo)
    {
        if (_cachedStageNoForMonsterAtk.Value == CET.getInt(NCE.int0) || _cachedStageNoForMonsterAtk.Value != tStageNo)
        {
            _cachedStageMonsterAtk = new BigFloat(CET.getFloat(NCE.float3) * CET.getFloat(NCE.float10)) * PowValue.getPowValue(CET.getFloatBig(NCE.float1_1), tStageNo - CET.getInt(NCE.int1));
            _cachedStageNoForMonsterAtk.Value = tStageNo;
        }

        return _cachedStageMonsterAtk * new BigFloat(RandomValue.getRandom0_7To1_3());
    }

    public static BigFloat getBossAtkRate(int tStageNo)
    {
        return new BigFloat(CET.getFloat(NCE.float2));
    }

    public static BigFloat getStageMonsterCandy(int tStageNo, bool tIsRandom = true)
    {
        // Stage numbers below CET.getInt(NCE.int1) are raised to it, so the first exponent below
        // is never negative.
        if (tStageNo < CET.getInt(NCE.int1))
        {
            tStageNo = CET.getInt(NCE.int1);
        }

        if (_cachedStageNoForMonsterCandy.Value == CET.getInt(NCE.int0) || _cachedStageNoForMonsterCandy.Value != tStageNo)
        {
            _cachedStageMonsterCandy = new BigFloat(CET.getFloat(NCE.float10));
            _cachedStageMonsterCandy *= PowValue.getPowValue(CET.getFloatBig(NCE.float1_1), tStageNo - CET.getInt(NCE.int1));
            // This adds an extra NCE.float2 factor every 50 stages: stages 1 to 50 give exponent
            // 0, stages 51 to 100 give 1, and stage 101 gives 2.
            _cachedStageMonsterCandy *= PowValue.getPowValue(CET.getFloatBig(NCE.float2), (tStageNo - 1) / 50);
            _cachedStageNoForMonsterCandy.Value = tStageNo;
        }

        // With tIsRandom false the cached base amount is returned, which getGingerBreadCandyAds
        // relies on for a fixed reward.
        if (tIsRandom == true)
        {
            return _cachedStageMonsterCandy * new BigFloat(RandomValue.getRandom0_7To1_3());
        }
        else
        {
            return new BigFloat(_cachedStageMonsterCandy);
        }
    }

    public static BigFloat getBossCandyRate(int tStageNo)
    {
        return new BigFloat(CET.getFloat(NCE.float10));
    }

    public static BigFloat getGingerBreadCandy(int tStageNo, bool tIsRandom = true)
    {
        return getStageMonsterCandy(tStageNo, tIsRandom) * new BigFloat(CET.getFloat(NCE.float10) * CET.getFloat(NCE.float2));
    }

    public static BigFloat getGingerBreadCandyAds(int tStageNo)
    {
        return getGingerBreadCandy(tStageNo, false) * CET.getFloatBig(NCE.float10);
    }
}
