using UnityEngine;

/// <summary>
/// a JSON structure value.
/// </summary>
public enum CVJsonType { kNone, kDictionary, kArray, kBool, kInt, kLong, kFloat, kDouble, kString }
