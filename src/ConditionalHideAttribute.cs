/*
 * Attribute that holds the settings for conditionally hiding a field or property in the Unity
 * Inspector. It stores a source field name, whether to hide rather than show, and a type name with
 * a string value. The constructors only fill these values, with bool and an empty string as the
 * defaults.
 */
using System;
using UnityEngine;

/// <summary>
/// ConditionalHideAttribute 条件付きで、InspectorのプロパティをHide
/// React HideとShowの2通りの指定が可能
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property | System.AttributeTargets.Class |
 System.AttributeTargets.Struct, Inherited = true)]
public class ConditionalHideAttribute : PropertyAttribute
{

    public bool HideInInspector = false;
    public string ConditionalSourceField = "";
    public string TypeValue = "bool";
    public string StringValue = "";
    public ConditionalHideAttribute(string conditionalSourceField)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = false;
        this.TypeValue = "bool";
        this.StringValue = "";
    }
    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = hideInInspector;
        this.TypeValue = "bool";
        this.StringValue = "";
    }
    /// <summary>
    /// Only this constructor sets a type other than bool and a StringValue.
    /// </summary>
    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, string typeValue, string stringValue)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = hideInInspector;
        this.TypeValue = typeValue;
        this.StringValue = stringValue;
    }

}
