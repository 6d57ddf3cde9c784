using System;
using System.IO;
using System.IO.Packaging;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;

/// <summary>
/// Хранит данные для генерации XPS-файла: поток данных, пакет,
/// документ XPS и последовательность его страниц.
/// </summary>
public sealed class XpsPackageSession : IDisposable
{
    /// <summary>
    /// Данные для чтения и записи документа XPS.
    /// </summary>
    public MemoryStream stream;

    /// <summary>
    /// Создаваемый XPS-пакет.
    /// </summary>
    public Package package;

    /// <summary>
    /// Ссылка на создаваемый XPS-пакет.
    /// </summary>
    public Uri packageUri;

    /// <summary>
    /// Объект открытого XPS-документа.
    /// </summary>
    public XpsDocument xpsDocument;

    /// <summary>
    /// Последовательность документов XPS.
    /// </summary>
    public FixedDocumentSequence documentSequence;

    /// <summary>
    /// Removes the package from the store before disposing of it, so the URI does not point to a
    /// disposed package. The stream is closed last because the package uses it.
    /// </summary>
    public void Dispose()
    {
        // packageUri must be set, or this call throws.
        PackageStore.RemovePackage(this.packageUri);

        ((IDisposable)this.package)?.Dispose();

        this.stream?.Dispose();
    }
}
