/*
 * Holds the game's storage key names and a table of small numeric constants stored in EInt and
 * EFloat wrappers, all filled in Awake. init builds every constant arithmetically from the value 1
 * and then replaces each kXxx key with DataController.encrypt of its text. Code reading those keys
 * must therefore run after this Awake, or it sees the plain names. The two const f-names are never
 * transformed.
 */
using System.Collections.Generic;
using UnityEngine;

public class CET : MonoBehaviour
{
    public const string	fServerTimeData = "ServerTimeData";
    public const string fUserData = "UserData";

    public static string	kOutTime = "OutTime";
    public static string	kIsOpen = "IsOpen";
    public static string	kBestScore = "BestScore";
    public static string	kStarCount = "StarCount";
    public static string	kAdsViewTime = "AdsViewTime";
    public static string	kIsOffSound = "IsOffSound";
    public static string	kIsOffBGM = "IsOffBGM";
    public static string	kAdsDelete = "ads_delete";
    public static string	kTutorialMenu = "TutorialMenu";
    public static string	kIsGoogleLogined = "IsGoogleLogined";
    public static string kTotalSavedScore = "TotalSavedScore";
    public static string kSavedScore = "SavedScore";
    public static string kClearedStageNo = "ClearedStageNo";

    /// <summary>
    /// Keyed by NCE; getInt throws KeyNotFoundException for any member outside int_1..int10, since
    /// init adds only that range.
    /// </summary>
    static Dictionary<NCE , EInt>	_encryptInts = new Dictionary<NCE , EInt>();
    public static int getInt(NCE tEnum)
    {
        return _encryptInts[tEnum].Value;
    }

    /// <summary>
    /// Filled by init for the NCE range float0_001..float1_5; getFloat and getFloatBig throw
    /// KeyNotFoundException for other members.
    /// </summary>
    static Dictionary<NCE , EFloat> _encryptFloats = new Dictionary<NCE , EFloat>();
    public static float getFloat(NCE tEnum)
    {
        return _encryptFloats[tEnum].Value;
    }

    /// <summary>
    /// Reads the same entry as getFloat and wraps the value in a BigFloat.
    /// </summary>
    public static BigFloat getFloatBig(NCE tEnum)
    {
        return new BigFloat(_encryptFloats[tEnum].Value);
    }

    static CET _instance = null;

    /// <summary>
    /// Each Awake calls init, and a second run throws ArgumentException from Dictionary.Add because
    /// the static dictionaries already hold every key.
    /// </summary>
    void Awake ()
    {
        DontDestroyOnLoad (gameObject);
        _instance = this;
        init();
    }

    void init()
    {
        // Adds one wrapper per NCE value in the contiguous range int_1..int10, before any value is
        // assigned.
        for (int i = (int)NCE.int_1 ; i <= (int)NCE.int10 ; ++i)
        {
            _encryptInts.Add((NCE)i, new EInt());
        }

        _encryptInts[NCE.int1].Value = 1;
        // int0 = 1 - 1 = 0 and int_1 = 0 - 1 = -1.
        _encryptInts[NCE.int0].Value = getInt(NCE.int1) - getInt(NCE.int1);
        _encryptInts[NCE.int_1].Value = getInt(NCE.int0) - getInt(NCE.int1);
        // Steps the enum by the value of int1: entry i+1 gets value(i) + 1, giving int2 = 2
        // through int10 = 10, which needs int1..int10 to be consecutive in NCE.
        for (int i = (int)NCE.int1 ; i <= (int)NCE.int9 ; ++i)
        {
            _encryptInts[(NCE)(i + getInt(NCE.int1))].Value = getInt((NCE)i) + getInt(NCE.int1);
        }

        for (int i = (int)NCE.float0_001 ; i <= (int)NCE.float1_5 ; ++i)
        {
            _encryptFloats.Add((NCE)i, new EFloat());
        }

        // Seeded from the integer table, so the integer loop must have run first.
        _encryptFloats[NCE.float1].Value = getInt(NCE.int1);
        _encryptFloats[NCE.float0].Value = getFloat(NCE.float1) - getFloat(NCE.float1);
        _encryptFloats[NCE.float_1].Value = getFloat(NCE.float0) - getFloat(NCE.float1);
        // Same stepping as the integer loop, giving float2 = 2 through float10 = 10; everything
        // below depends on float10.
        for (int i = (int)NCE.float1 ; i <= (int)NCE.float9 ; ++i)
        {
            _encryptFloats[(NCE)(i + getInt(NCE.int1))].Value = getFloat((NCE)i) + getFloat(NCE.float1);
        }

        // Order matters, since each line reads entries set above it, e.g. float0_01 needs
        // float0_1.
        _encryptFloats[NCE.float100].Value = getFloat(NCE.float10) * getFloat(NCE.float10);
        _encryptFloats[NCE.float1000].Value = getFloat(NCE.float100) * getFloat(NCE.float10);
        _encryptFloats[NCE.float0_1].Value = getFloat(NCE.float1) / getFloat(NCE.float10);
        _encryptFloats[NCE.float0_01].Value = getFloat(NCE.float0_1) * getFloat(NCE.float0_1);
        _encryptFloats[NCE.float0_001].Value = getFloat(NCE.float0_01) * getFloat(NCE.float0_1);
        _encryptFloats[NCE.float0_3].Value = getFloat(NCE.float0_1) * getFloat(NCE.float3);
        _encryptFloats[NCE.float0_5].Value = getFloat(NCE.float0_1) * getFloat(NCE.float5);
        _encryptFloats[NCE.float1_05].Value = (getFloat(NCE.float10) + getFloat(NCE.float0_5)) * getFloat(NCE.float0_1);
        _encryptFloats[NCE.float1_1].Value = (getFloat(NCE.float10) + getFloat(NCE.float1)) * getFloat(NCE.float0_1);
        // ((10 + 5) × 0.1 + 10) × 0.1 = 1.15; like the other products of 0.1, the stored float is
        // only approximate.
        _encryptFloats[NCE.float1_15].Value = ((getFloat(NCE.float10) + getFloat(NCE.float5)) * getFloat(NCE.float0_1) + getFloat(NCE.float10)) * getFloat(NCE.float0_1);
        _encryptFloats[NCE.float1_2].Value = getFloat(NCE.float1_1) + getFloat(NCE.float0_1);
        _encryptFloats[NCE.float1_5].Value = getFloat(NCE.float1) + getFloat(NCE.float0_5);

        encryptString();
    }

    /// <summary>
    /// Overwrites each static key in place, so running it twice would apply DataController.encrypt
    /// to an already transformed key.
    /// </summary>
    void encryptString()
    {
        kOutTime = DataController.encrypt(kOutTime);
        kIsOpen = DataController.encrypt(kIsOpen);
        kBestScore = DataController.encrypt(kBestScore);
        kStarCount = DataController.encrypt(kStarCount);
        kAdsViewTime = DataController.encrypt(kAdsViewTime);
        kIsOffSound = DataController.encrypt(kIsOffSound);
        kIsOffBGM = DataController.encrypt(kIsOffBGM);
        kAdsDelete = DataController.encrypt(kAdsDelete);
        kTutorialMenu = DataController.encrypt(kTutorialMenu);
        kIsGoogleLogined = DataController.encrypt(kIsGoogleLogined);
        kTotalSavedScore = DataController.encrypt(kTotalSavedScore);
        kSavedScore = DataController.encrypt(kSavedScore);
        kClearedStageNo = DataController.encrypt(kClearedStageNo);
    }
}
