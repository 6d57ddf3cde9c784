/*
 * Holds a reflected property with required and initialized flags, both false at first. It also
 * reads the property's column attribute, logging the property name when there is none.
 */
using System.Linq;
using System.Reflection;

public sealed class AttributeBinding
{
    private bool required;
    private bool initialized;
    private PropertyInfo property;

    public AttributeBinding()
    {
        SetInitialized(false);
    }

    public bool IsRequired()
    {
        return required;
    }

    public void SetRequired(bool value)
    {
        required = value;
    }

    public bool IsInitialized()
    {
        return initialized;
    }

    public void SetInitialized(bool value)
    {
        initialized = value;
    }

    public PropertyInfo Property()
    {
        return property;
    }

    public void SetProperty(PropertyInfo value)
    {
        property = value;
    }

    public ColumnAttribute GetAttribute()
    {
        // Property must be set first. FirstOrDefault yields null when no column attribute exists,
        // and that null is returned after logging.
        ColumnAttribute attribute = Property().GetCustomAttributes(typeof(ColumnAttribute)).FirstOrDefault() as ColumnAttribute;
        if (attribute == null)
            Logger.Log(CacheDecoder.LookupString(1405691275) + Property().Name);
        return attribute;
    }
}
