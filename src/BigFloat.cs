using System;
using System.Globalization;
using System.Numerics;

/// <summary>
/// A number far past float's range: a float mantissa (FloatValue) times 10 to the PointValue, kept
/// normalised so the mantissa is 0 or between 1 and 10 in size. Value semantics: == compares the
/// two parts.
/// </summary>
public class BigFloat
{
	public float FloatValue { get; private set; }
	public int PointValue { get; private set; }

	public BigFloat()
	{
	}

	public BigFloat(float tValue) : this(tValue, 0)
	{
	}

	public BigFloat(float tFloatValue, int tPointValue)
	{
		setNormalised(tFloatValue, tPointValue);
	}

	public BigFloat(BigFloat tBigFloat)
	{
		FloatValue = tBigFloat.FloatValue;
		PointValue = tBigFloat.PointValue;
	}

	private void setNormalised(double tMantissa, int tPoint)
	{
		if (tMantissa == 0 || double.IsNaN(tMantissa) || double.IsInfinity(tMantissa))
		{
			FloatValue = (float)tMantissa;
			PointValue = 0;
			return;
		}
		int tShift = (int)Math.Floor(Math.Log10(Math.Abs(tMantissa)));
		float tFloat = (float)(tMantissa / Math.Pow(10, tShift));
		// Rounding to float can land on 10; move one more step then.
		if (Math.Abs(tFloat) >= 10f)
		{
			tFloat /= 10f;
			++tShift;
		}
		FloatValue = tFloat;
		PointValue = tPoint + tShift;
	}

	public static BigFloat operator +(BigFloat a, BigFloat b)
	{
		if (a.FloatValue == 0) return new BigFloat(b);
		if (b.FloatValue == 0) return new BigFloat(a);
		BigFloat tHigh = a.PointValue >= b.PointValue ? a : b;
		BigFloat tLow = a.PointValue >= b.PointValue ? b : a;
		var tResult = new BigFloat();
		tResult.setNormalised(tHigh.FloatValue + tLow.FloatValue * Math.Pow(10, tLow.PointValue - tHigh.PointValue), tHigh.PointValue);
		return tResult;
	}

	public static BigFloat operator -(BigFloat a, BigFloat b)
	{
		return a + new BigFloat(-b.FloatValue, b.PointValue);
	}

	public static BigFloat operator *(BigFloat a, BigFloat b)
	{
		return new BigFloat(a.FloatValue * b.FloatValue, a.PointValue + b.PointValue);
	}

	public static BigFloat operator /(BigFloat a, BigFloat b)
	{
		return new BigFloat(a.FloatValue / b.FloatValue, a.PointValue - b.PointValue);
	}

	public static bool operator <(BigFloat a, BigFloat b)
	{
		return (a - b).FloatValue < 0;
	}

	public static bool operator >(BigFloat a, BigFloat b)
	{
		return (a - b).FloatValue > 0;
	}

	public static bool operator ==(BigFloat a, BigFloat b)
	{
		if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return ReferenceEquals(a, b);
		return a.FloatValue == b.FloatValue && a.PointValue == b.PointValue;
	}

	public static bool operator !=(BigFloat a, BigFloat b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return obj is BigFloat tOther && this == tOther;
	}

	public override int GetHashCode()
	{
		return HashCode.Combine(FloatValue, PointValue);
	}

	/// <summary>
	/// With both flags false, the whole number in plain digits. tIsExponent writes mantissa and
	/// exponent instead (1.23E+45); tIsDecimal keeps two decimals.
	/// </summary>
	public string toStr(bool tIsExponent, bool tIsDecimal)
	{
		// decimal keeps the float's own seven digits, so 1.234 times 1000 stays 1234.
		decimal tMantissa = (decimal)FloatValue;
		if (tIsExponent)
		{
			return tMantissa.ToString(tIsDecimal ? "0.00" : "0.##", CultureInfo.InvariantCulture) + "E" + (PointValue < 0 ? "-" : "+") + Math.Abs(PointValue).ToString("00");
		}
		if (PointValue < -20)
		{
			return tIsDecimal ? "0.00" : "0";
		}
		if (PointValue < 15)
		{
			decimal tScale = tIsDecimal ? 100m : 1m;
			decimal tValue = Math.Floor(tMantissa * (decimal)Math.Pow(10, PointValue) * tScale) / tScale;
			return tValue.ToString(tIsDecimal ? "0.00" : "0", CultureInfo.InvariantCulture);
		}
		return (new BigInteger(tMantissa * 1000000m) * BigInteger.Pow(10, PointValue - 6)).ToString() + (tIsDecimal ? ".00" : "");
	}
}
