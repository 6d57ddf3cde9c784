/*
 * Holds the settings for one data source: its contents type, an ArchiveEntry descriptor, a storage
 * format and an IDataSourceAccess object. The accessor is created on first read of Processor from
 * the descriptor's value type, or supplied through its setter.
 */
using System;
using Zalsatra.Core.Data.DataSource;

public sealed class DataSourceContext
{
    private GDataSource.DataContentsTypes m_contentsType;
    private ArchiveEntry m_descriptor;
    private GDataSource.StorageFormat m_format;
    private IDataSourceAccess m_processor;

    public DataSourceContext()
    {
    }

    public GDataSource.DataContentsTypes GetContentsType()
    {
        return m_contentsType;
    }

    public void SetContentsType(GDataSource.DataContentsTypes contentsType)
    {
        m_contentsType = contentsType;
    }

    public ArchiveEntry GetDescriptor()
    {
        return m_descriptor;
    }

    public void SetDescriptor(ArchiveEntry descriptor)
    {
        m_descriptor = descriptor;
    }

    public GDataSource.StorageFormat GetFormat()
    {
        return m_format;
    }

    public void SetFormat(GDataSource.StorageFormat format)
    {
        m_format = format;
    }

    public IDataSourceAccess Processor
    {
        get
        {
            // The accessor is created only when none is held and both the descriptor and its value
            // type are non-null. If that type does not implement IDataSourceAccess, the "as" cast
            // yields null, the field stays null, and each later read tries to create it again.
            if (m_processor == null && GetDescriptor() != null && GetDescriptor().GetValueType() != null)
            {
                m_processor = Activator.CreateInstance(GetDescriptor().GetValueType()) as IDataSourceAccess;
            }
            return m_processor;
        }
        set
        {
            // Assigning a value replaces any accessor built from the descriptor. Assigning null
            // makes the next get rebuild it.
            m_processor = value;
        }
    }
}
