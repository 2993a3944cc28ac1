/*
 * A mutable JSON tree node whose JsonType tag decides which backing store is live: a dictionary, a
 * list, a long (also used for ints and bools), a double (also used for floats) or a string.
 * Writing a To* property sets the tag; reading one converts from whichever store the tag points
 * at. Parse scans text and builds a tree through Add and ToAuto, and ToJsonString walks the tree
 * back to text, escaping keys and strings with Escape. The indexers, Add, the Remove methods,
 * Clear, Count, Childs and Keys first call stringToCVJson, so a string node holding JSON text is
 * expanded into a tree on first use. The indexers also create missing entries and retag the node
 * as they go.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

public class CVJson
{
	/// <summary>
	/// Every getter branches on this tag. A setter writes one store and retags, leaving the other
	/// stores with whatever they held.
	/// </summary>
	CVJsonType _type = CVJsonType.kNone;
	Dictionary<string, CVJson> _dictionary = new Dictionary<string, CVJson>();
	List<CVJson> _list = new List<CVJson>();
    ELong _long = new ELong();				// int, bool用
	EDouble _double = new EDouble();			// float, double用
	string _string = string.Empty;		// string用


	// constructor
	public CVJson()
	{
	}
	public CVJson(CVJsonType tType)
	{
		JsonType = tType;
	}

	public CVJson(bool tBool)
	{
		ToBool = tBool;
	}

	public CVJson(int tInt)
	{
		ToInt = tInt;
	}

	public CVJson(long tLong)
	{
		ToLong = tLong;
	}
		
	public CVJson(float tFloat)
	{
		ToFloat = tFloat;
	}

	public CVJson(double tDouble)
	{
		ToDouble = tDouble;
	}

	/// <summary>
	/// With tIsAuto the text is typed by ToAuto, so a numeric text becomes a number; otherwise it
	/// is always kept as a string.
	/// </summary>
	public CVJson(string tString, bool tIsAuto = false)
	{
		if(tIsAuto == true){
			ToAuto = tString;
			return;
		}
		ToString = tString;
	}

	// Property
	public CVJsonType JsonType
	{
		get{ return _type; }
		set{ _type = value; }
	}

	/// <summary>
	/// A BigFloat is stored as two sibling keys, tKey plus "Float" and tKey plus "Point". Reading
	/// goes through the indexer, so it creates both entries when absent and turns this node into a
	/// dictionary.
	/// </summary>
	public BigFloat getBigFloat(string tKey){
		return new BigFloat(this[tKey+"Float"].ToFloat , this[tKey+"Point"].ToInt);
	}

	public void setBigFloat(string tKey,BigFloat tBigFloat){
		this[tKey+"Float"].ToFloat = tBigFloat.FloatValue;
		this[tKey+"Point"].ToInt = tBigFloat.PointValue;
	}
	public void addBigFloat(string tKey,BigFloat tAdd){
		setBigFloat(tKey,getBigFloat(tKey)+tAdd);
	}
	/// <summary>
	/// With tIsMinZero, the difference is floored at CET.getFloatBig(NCE.float0), using BigFloat's
	/// own less-than comparison.
	/// </summary>
	public void subBigFloat(string tKey,BigFloat tSub,bool tIsMinZero = true){
		if(tIsMinZero == true){
			BigFloat tBigFloat = getBigFloat(tKey)-tSub;
			if(tBigFloat < CET.getFloatBig(NCE.float0)){
				tBigFloat = CET.getFloatBig(NCE.float0);
			}
			setBigFloat(tKey,tBigFloat);
		}else{
			setBigFloat(tKey,getBigFloat(tKey)-tSub);
		}
	}



	/// <summary>
	/// Parsing runs in order long, double, bool; a whole number stays kLong, so large ticks keep
	/// every digit, and other numbers become kDouble, read with the invariant culture as JSON
	/// writes them. Text matching none of them is kept as a string, except null, which stays kNone.
	/// </summary>
	public string ToAuto
	{
		set
		{
			// The tag is reset first so each later step can test kNone to see whether an earlier
			// step already matched.
			JsonType = CVJsonType.kNone;
			
			long tLong;
			if(long.TryParse(value, out tLong))
			{
				ToLong = tLong;
			}

			double tDouble;
			if(JsonType == CVJsonType.kNone && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out tDouble))
			{
				ToDouble = tDouble;
			}

			// The bool test is case-insensitive and not guarded by kNone, but no text that parses
			// as a number equals true or false, so it never overrides a number.
			if(value.ToLower() == "true")
			{
				ToBool = true;
			}
			else if(value.ToLower() == "false")
			{
				ToBool = false;
			}

			// Parse passes a bare null here, so that value stays kNone and serializes back as
			// null.
			if(JsonType == CVJsonType.kNone && value != "null")
			{
				ToString = value;
			}
		}
	}

	/// <summary>
	/// For float and double nodes the cast truncates toward zero, so 2.9 gives 2. A string is
	/// parsed, and if that fails the long store is read; every other tag, kNone included, reads the
	/// long store.
	/// </summary>
	public int ToInt
	{
		get
		{
			if(JsonType == CVJsonType.kFloat || JsonType == CVJsonType.kDouble)
			{
				return (int)ToDouble;
			}
			else if(JsonType == CVJsonType.kString)
			{
				int tInt;
				if(int.TryParse(ToString, out tInt))
				{
					return tInt;
				}
			}
			return (int)_long.Value;
		}
		set
		{
			// kInt and kLong share the long store and differ only in their tag.
			JsonType = CVJsonType.kInt;
			_long.Value = value;
		}
	}

	public long ToLong
	{
		get
		{
			if(JsonType == CVJsonType.kFloat || JsonType == CVJsonType.kDouble)
			{
				return (long)ToDouble;
			}
			else if(JsonType == CVJsonType.kString)
			{
				long tLong = 0;
				if(long.TryParse(ToString, out tLong))
				{
					return tLong;
				}
			}
			return _long.Value;
		}
		set
		{
			JsonType = CVJsonType.kLong;
			_long.Value = value;
		}
	}

	/// <summary>
	/// From a string, only the exact lowercase true or false are read. Any other string, and every
	/// other tag, reads the long store as nonzero, so a double node reads its long store, not its
	/// double.
	/// </summary>
	public bool ToBool
	{
		get
		{
			if(JsonType == CVJsonType.kString)
			{
				if(ToString == "true")
				{
					return true;
				}
				else if(ToString == "false")
				{
					return false;
				}
			}
			return _long.Value != 0 ? true : false;
		}
		set
		{
			JsonType = CVJsonType.kBool;
			if(value){
				_long.Value = 1;
			}else{
				_long.Value = 0;
			}
		}
	}

	/// <summary>
	/// The name shadows object.ToString, and here it is a property. Numbers are formatted with the
	/// current culture, so 1.5 may read 1,5, while ToJsonString uses the invariant culture.
	/// </summary>
	public string ToString
	{
		get
		{
			if(JsonType == CVJsonType.kBool)
			{
				return ToBool ? "true" : "false";
			}
			else if(JsonType == CVJsonType.kInt || JsonType == CVJsonType.kLong)
			{
				return ToLong.ToString();
			}
			else if(JsonType == CVJsonType.kFloat || JsonType == CVJsonType.kDouble)
			{
				return ToDouble.ToString();
			}
			return _string;
		}
		set
		{
			JsonType = CVJsonType.kString;
			_string = value;
		}
	}

	/// <summary>
	/// Integer tags convert the long store, a string is parsed with the invariant culture, and
	/// otherwise the double store is narrowed to float.
	/// </summary>
	public float ToFloat
	{
		get
		{
			if(JsonType == CVJsonType.kInt || JsonType == CVJsonType.kLong)
			{
				return ToLong;
			}
			else if(JsonType == CVJsonType.kString)
			{
                float tFloat = 0.0f;
				if(float.TryParse(ToString, NumberStyles.Float, CultureInfo.InvariantCulture, out tFloat))
				{
					return tFloat;
				}
			}
			return (float)_double.Value;
		}
		set
		{
			JsonType = CVJsonType.kFloat;
			_double.Value = value;
		}
	}

	public double ToDouble
	{
		get
		{
			if(JsonType == CVJsonType.kInt || JsonType == CVJsonType.kLong)
			{
				return ToLong;
			}
			else if(JsonType == CVJsonType.kString)
			{
				double tDouble = 0.0f;
				if(double.TryParse(ToString, NumberStyles.Float, CultureInfo.InvariantCulture, out tDouble))
				{
					return tDouble;
				}
			}
			return _double.Value;
		}
		set
		{
			JsonType = CVJsonType.kDouble;
			_double.Value = value;
		}
	}

	public CVJson ToCVJson
	{
		get{ return this; }
		set
		{
			// The containers are shared, not copied, so later changes through either node show in
			// both.
			this._dictionary = value.ToDictionary;
			this._list = value.ToList;
			// Each of these setters retags, so the final JsonType line restores the source's tag.
			// The stores receive the source's converted values, so a kLong source also fills the
			// double store with the same number.
			this.ToLong = value.ToLong;
			this.ToDouble = value.ToDouble;
			this.ToString = value.ToString;
			this.JsonType = value.JsonType;
		}
	}

	public Dictionary<string, CVJson> ToDictionary
	{
		get{ return _dictionary; }
	}

	public List<CVJson> ToList
	{
		get{ return _list; }
	}

	// [] operator
	public CVJson this[string tKey]
	{
		get
		{
			// The string is parsed before the type is forced, so a node holding JSON text is
			// expanded first.
			stringToCVJson();
			// Reading a key turns any node into a dictionary and adds a kNone child when the key
			// is missing, so lookups create entries. hasKey tests without these side effects.
			JsonType = CVJsonType.kDictionary;
			if (_dictionary.ContainsKey(tKey) == false)
			{
				_dictionary.Add(tKey, new CVJson(CVJsonType.kNone));
			}
			return _dictionary[tKey];
		}
		set
		{
			stringToCVJson();
			JsonType = CVJsonType.kDictionary;
			if (_dictionary.ContainsKey(tKey))
			{
				_dictionary[tKey] = value;
			}
			else
			{
				_dictionary.Add(tKey, value);
			}
		}
	}

	public CVJson this[int tIndex]
	{
		get
		{
			stringToCVJson();
			JsonType = CVJsonType.kArray;
			// An index equal to Count appends a new kNone child, so a[Count] grows the list by
			// one. A negative index, or one past that, returns null.
			if (tIndex < 0 || tIndex > _list.Count)
			{
				return null;
			}
			if (tIndex == _list.Count)
			{
				_list.Add(new CVJson(CVJsonType.kNone));
			}
			return _list[tIndex];
		}
		set
		{
			stringToCVJson();
			JsonType = CVJsonType.kArray;
			// The setter throws where the getter would return null.
			if (tIndex < 0 || tIndex > _list.Count)
			{
				throw new Exception("index range over");
			}
			if (tIndex == _list.Count)
			{
				_list.Add(value);
			}
			else
			{
				_list[tIndex] = value;
			}
		}
	}

	// Methods
	public void Add(string tKey, CVJson tCVJson)
	{
		stringToCVJson();
		JsonType = CVJsonType.kDictionary;
		// A null or empty key is replaced by a fresh GUID, so such children never overwrite each
		// other.
		if (string.IsNullOrEmpty(tKey) == false)
		{
			if (_dictionary.ContainsKey(tKey))
			{
				_dictionary[tKey] = tCVJson;
			}
			else
			{
				_dictionary.Add(tKey, tCVJson);
			}
		}
		else
		{
			_dictionary.Add(Guid.NewGuid().ToString(), tCVJson);
		}
	}

	public void Add(CVJson tCVJson)
	{
		stringToCVJson();
		JsonType = CVJsonType.kArray;
		_list.Add(tCVJson);
	}

	public CVJson RemoveForKey(string tKey)
	{
		stringToCVJson();
		if (_dictionary.ContainsKey(tKey) == false)
		{
			return null;
		}
		CVJson tValue = _dictionary[tKey];
		_dictionary.Remove(tKey);
		return tValue;
	}

	public CVJson RemoveForIndex(int tIndex)
	{
		stringToCVJson();
		if (tIndex < 0 || tIndex >= _list.Count)
		{
			return null;
		}
		CVJson tCVJson = _list[tIndex];
		_list.RemoveAt(tIndex);
		return tCVJson;
	}

	/// <summary>
	/// Matching is by reference, not by content, and only among dictionary children. First throws
	/// when nothing matches, and the catch turns that into null.
	/// </summary>
	public CVJson Remove(CVJson tCVJson)
	{
		stringToCVJson();
		try
		{
			KeyValuePair<string, CVJson> tKeyValuePair = _dictionary.Where(k => k.Value == tCVJson).First();
			_dictionary.Remove(tKeyValuePair.Key);
			return tCVJson;
		}
		catch
		{
			return null;
		}
	}

	// delete all
	public void Clear()
	{
		stringToCVJson();
		_dictionary.Clear();
		_list.Clear();
	}

	// number of objects
	public int Count
	{
		get
		{
			stringToCVJson();
			// Array nodes count the list; every other tag, scalars included, counts the
			// dictionary.
			if (_type == CVJsonType.kArray)
			{
				return _list.Count;
			}
			return _dictionary.Count;
		}
	}

	// enumerate all objects
	public IEnumerable<CVJson> Childs
	{
		get
		{
			stringToCVJson();
			if (_type == CVJsonType.kArray)
			{
				foreach (CVJson tCVJson in _list)
				{
					yield return tCVJson;
				}
			}
			else
			{
				foreach (KeyValuePair<string, CVJson> tPair in _dictionary)
				{
					yield return tPair.Value;
				}
			}
		}
	}

    // enumerate all keys
    public IEnumerable<String> Keys
    {
        get
        {
			stringToCVJson();
            foreach (String tKey in _dictionary.Keys)
            {
                yield return tKey;
            }
        }
    }

	public bool hasValue(CVJson tCVJson){
		return hasValue(tCVJson.ToString);
	}

	public bool hasKey(CVJson tKey){
		return hasKey(tKey.ToString);
	}

	/// <summary>
	/// Unlike the indexer, this neither expands string JSON nor retags the node.
	/// </summary>
	public bool hasKey(string key)
	{
		foreach (KeyValuePair<string, CVJson> tPair in _dictionary)
		{
			if(tPair.Key == key){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Text forms are compared, so a long 1 and a string "1" both match "1".
	/// </summary>
	public bool hasValue(string value)
	{
		if (_type == CVJsonType.kArray)
		{
			foreach(CVJson tCVJson in _list)
			{
				if (tCVJson.ToString == value)
				{
					return true;
				}
			}
		}
		else
		{
			foreach(KeyValuePair<string, CVJson> tPair in _dictionary)
			{
				if (tPair.Value.ToString == value)
				{
					return true;
				}
			}
		}
		return false;
	}


	/// <summary>
	/// Only a string that parses as JSON is replaced. Plain text stays a string, because Parse
	/// returns null for it or throws.
	/// </summary>
	public void stringToCVJson(){
		CVJson tCVJson;
		if (JsonType == CVJsonType.kString && TryParse(ToString, out tCVJson))
		{
			ToString = string.Empty;
			ToCVJson = tCVJson.ToCVJson;
		}
	}

	// Methods
	public static bool TryParse(string tJsonString, out CVJson tOutCVJson)
	{
		try
		{
			tOutCVJson = Parse(tJsonString);
			if (tOutCVJson == null)
			{
				return false;
			}
		}
		catch
		{
			tOutCVJson = null;
			return false;
		}
		return true;
	}


	/// <summary>
	/// Keys from the second dictionary win over the first. Values are copied through ToCVJson into
	/// new child nodes, so scalars are copied but nested dictionaries and lists are shared with the
	/// inputs.
	/// </summary>
	public static CVJson MergeDictionary(CVJson tDictionary1, CVJson tDictionary2)
	{
		CVJson tDictionary3 = new CVJson(CVJsonType.kDictionary);

		if (tDictionary1 != null)
		{
			foreach (string tKey in tDictionary1.ToDictionary.Keys)
			{
				tDictionary3[tKey].ToCVJson = tDictionary1[tKey].ToCVJson;
			}
		}
		if (tDictionary2 != null)
		{
			foreach (string tKey in tDictionary2.ToDictionary.Keys)
			{
				tDictionary3[tKey].ToCVJson = tDictionary2[tKey].ToCVJson;
			}
		}
		return tDictionary3;
	}


	// tJsonString => CVJson
	public static CVJson Parse(string tJsonString)
	{
		// Hand-rolled scanner: characters collect in tTempString until a structural character
		// decides whether it was a key (':') or a value (',', '}', ']'). A quoted value stays a
		// string; only bare values go through ToAuto, so "12" in quotes is not a number.
		Stack<CVJson> tCVJsonStack = new Stack<CVJson>();
		CVJson tWorkCVJson = null;
		int i = 0;
		string tTempString = string.Empty;
		string tTempKey = string.Empty;
		bool isChar = false;
		// True between an opening and a closing quote; while it is set, structural characters are
		// kept as text.
		bool isKakko = false;
		// Marks that the pending value was quoted, so it is stored as a string instead of being
		// typed by ToAuto.
		bool isQuoted = false;


		for (; i < tJsonString.Length; i ++)
		{
			// isChar flags an empty quoted value: the last two characters were a quote pair and
			// nothing was collected, so "" still adds an empty string.
			if(i >= 2){
			    if (tJsonString[i-1] == '"' &&
			        tJsonString[i-2] == '"' &&
			        tTempString == string.Empty)
			    {
				    isChar = true;
			    }
			    else
			    {
				    isChar = false;
			    }
			}else{
				isChar = false;
			}
			switch (tJsonString[i])
			{
			case '{':
				if (isKakko)
				{
					tTempString += tJsonString[i];
					continue;
				}
				// The new container is attached to the current one, appended for an array or added
				// under the pending key for a dictionary, and then becomes the current node.
				tCVJsonStack.Push(new CVJson(CVJsonType.kDictionary));
				if (tWorkCVJson != null)
				{
					tTempKey = tTempKey.Trim();
					if (tWorkCVJson.JsonType == CVJsonType.kArray)
					{
						tWorkCVJson.Add(tCVJsonStack.Peek());
					}
					else if (tTempKey != string.Empty)
					{
						tWorkCVJson.Add(tTempKey, tCVJsonStack.Peek());
					}
				}
				tTempKey = string.Empty;
				tTempString = string.Empty;
				tWorkCVJson = tCVJsonStack.Peek();
				break;
			case '[':
				if (isKakko)
				{
					tTempString += tJsonString[i];
					continue;
				}
				tCVJsonStack.Push(new CVJson(CVJsonType.kArray));
				if (tWorkCVJson != null)
				{
					tTempKey = tTempKey.Trim();
					if (tWorkCVJson.JsonType == CVJsonType.kArray)
					{
						tWorkCVJson.Add(tCVJsonStack.Peek());
					}
					else if (tTempKey != string.Empty)
					{
						tWorkCVJson.Add(tTempKey, tCVJsonStack.Peek());
					}
				}
				tTempKey = string.Empty;
				tTempString = string.Empty;
				tWorkCVJson = tCVJsonStack.Peek();
				break;
			case ']':
			case '}':
				if (isKakko)
				{
					tTempString += tJsonString[i];
					continue;
				}
				// tWorkCVJson still points at the closed container, so the pending value goes into
				// it before the parent becomes current. When the root closes, the stack is empty
				// and tWorkCVJson stays on the root, which is what the method returns.
				tCVJsonStack.Pop();
				if (tTempString != string.Empty || isChar)
				{
					tTempKey = tTempKey.Trim();
					if (tWorkCVJson.JsonType == CVJsonType.kArray)
					{
						tWorkCVJson.Add(new CVJson(tTempString, isQuoted == false));
					}
					else if (tTempKey != string.Empty)
					{
						tWorkCVJson.Add(tTempKey, new CVJson(tTempString, isQuoted == false));
					}
				}
				tTempKey = string.Empty;
				tTempString = string.Empty;
				isQuoted = false;
				if (tCVJsonStack.Count > 0)
				{
					tWorkCVJson = tCVJsonStack.Peek();
				}
				break;
			case ':':
				if (isKakko)
				{
					tTempString += tJsonString[i];
					continue;
				}
				// The collected text becomes the key, and the quote flag is cleared so it applies
				// only to the value.
				tTempKey = tTempString;
				tTempString = string.Empty;
				isQuoted = false;
				break;
			case '"':
				isKakko = !isKakko;
				isQuoted = true;
				break;
			case ',':
				if (isKakko)
				{
					tTempString += tJsonString[i];
					continue;
				}
				if (tTempString != string.Empty || isChar)
				{
					if (tWorkCVJson.JsonType == CVJsonType.kArray)
					{
						tWorkCVJson.Add(new CVJson(tTempString, isQuoted == false));
					}
					else if (tTempKey != string.Empty)
					{
						tWorkCVJson.Add(tTempKey, new CVJson(tTempString, isQuoted == false));
					}
				}
				tTempKey = string.Empty;
				tTempString = string.Empty;
				isQuoted = false;
				break;
			// Line breaks are dropped everywhere, even inside quotes.
			case '\n':
			case '\r':
				continue;
			case '\t':
			// Spaces and tabs outside quotes are dropped, so bare values such as true need no
			// trimming.
			case ' ':
				if (isKakko)
				{
					tTempString += tJsonString[i];
					continue;
				}
				break;
			case '\\':
				i ++;
				if (isKakko)
				{
					char tChar = tJsonString[i];
					switch (tChar)
					{
						case 't':
							tTempString += '\t';
							break;
						case 'r':
							tTempString += '\r';
							break;
						case 'n':
							tTempString += '\n';
							break;
						case 'b':
							tTempString += '\b';
							break;
						case 'f':
							tTempString += '\f';
							break;
						case 'u':
							string tHex = tJsonString.Substring(i + 1, 4);
							tTempString += (char)(int.Parse(tHex, NumberStyles.AllowHexSpecifier));
							i += 4;
							break;
						// Any other escaped character, such as a quote or a backslash, is kept as
						// itself.
						default:
							tTempString += tChar;
							break;
					}
					continue;
				}
				continue;
			default:
				tTempString += tJsonString[i];
				continue;
			}
		}
		// This is null when the text has no brace or bracket, which TryParse reports as failure.
		return tWorkCVJson;
	}


	// CVJson => tJsonString
	public string ToJsonString()
	{
		// The text is built by string concatenation, recursing into children; kNone and any
		// unlisted tag print as null.
		string tString = string.Empty;
		if (JsonType == CVJsonType.kDictionary)
		{
			tString = "{";
			int t = 0;
			foreach (KeyValuePair<string, CVJson> tPair in _dictionary)
			{
				if (t > 0)
				{
					tString += ",";
				}
				// Keys are escaped and quoted, and values recurse.
				tString += "\"" + Escape(tPair.Key) + "\":" + tPair.Value.ToJsonString();
				t ++;
			}
			tString += "}";
		}
		else if (JsonType == CVJsonType.kArray)
		{
			tString = "[";
			int t = _list.Count;
			for(int i = 0; i < t; i ++)
			{
				if (i > 0)
				{
					tString += ",";
				}
				tString += _list[i].ToJsonString();
			}
			tString += "]";
		}
		else if (JsonType == CVJsonType.kString)
		{
			tString = "\"" + Escape(ToString) + "\"";
		}
		else if (JsonType == CVJsonType.kInt || JsonType == CVJsonType.kLong)
		{
			tString = ToLong.ToString();
		}
		else if (JsonType == CVJsonType.kDouble || JsonType == CVJsonType.kFloat)
		{
			// Always a decimal point, whatever the current culture.
			tString = ToDouble.ToString(CultureInfo.InvariantCulture);
		}
		else if (JsonType == CVJsonType.kBool)
		{
			if(ToBool){
				tString = "true";
			}else{
				tString = "false";
			}
		}
        else
        {
            tString = "null";
        }

		return tString;
	}


	// エスケープ文字（"や改行コードなど）をエスケープする
	public static string Escape(string tString)
	{
		// Null or empty input is returned as is. Only backslash, the quote and five control
		// characters are rewritten; all other characters are copied unchanged.
		if(string.IsNullOrEmpty(tString))
		{
			return tString;
		}
		
		string tBuffer = string.Empty;
		
		foreach (char c in tString) {
			switch (c) {
			case '\\':
				tBuffer += "\\\\";
				break;
			case '"':
				tBuffer += "\\\"";
				break;
			case '\n':
				tBuffer += "\\n";
				break;
			case '\r':
				tBuffer += "\\r";
				break;
			case '\t':
				tBuffer += "\\t";
				break;
			case '\b':
				tBuffer += "\\b";
				break;
			case '\f':
				tBuffer += "\\f";
				break;
			default:
				tBuffer += c;
				break;
			}
		}
		return tBuffer;
	}

} // class CVJson
