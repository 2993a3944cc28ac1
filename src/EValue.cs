/// <summary>
/// Value holders for the constants, save numbers and cached stage numbers; 0 at first.
/// </summary>
public class EInt
{
	public int Value { get; set; }
}

public class ELong
{
	public long Value { get; set; }
}

public class EFloat
{
	public float Value { get; set; }
}

public class EDouble
{
	public double Value { get; set; }
}
