namespace cz.ralnoria.telvator.file.Properties {
    /// <summary>
    ///   Třída prostředku s lokalizovanými řetězci i dalšími prostředky atd.
    /// </summary>
    // Tato třída byla automaticky vygenerována pomocí třídy StronglyTypedResourceBuilder
    // pomocí programu, například ResGen nebo Visual Studio.
    // Chcete-li přidat nebo odebrat člena, upravte soubor .ResX a pak znovu spusťte ResGen
    // s parametrem /str nebo znovu sestavte projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Vrátí instanci ResourceManager, která se používá touto třídou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("cz.ralnoria.telvator.file.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše vlastnost CurrentUICulture aktuálního vlákna pro všechna
        ///   vyhledání prostředků pomocí této třídy prostředku s pevně danými typy.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Adresář nenalezen..
        /// </summary>
        internal static string errDirNotFound {
            get {
                return ResourceManager.GetString("errDirNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Soubor nenalezen..
        /// </summary>
        internal static string errFileNotFound {
            get {
                return ResourceManager.GetString("errFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Všechny soubory|*.*.
        /// </summary>
        internal static string fileFilterAllFiles {
            get {
                return ResourceManager.GetString("fileFilterAllFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Šifrovaný soubor OK|*.ok7|Všechny soubory|*.*.
        /// </summary>
        internal static string fileFilterOK7 {
            get {
                return ResourceManager.GetString("fileFilterOK7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Šifrovaný soubor OK|*.ok7|Šifrovaný archiv|*.zip.ok7|Všechny soubory|*.*.
        /// </summary>
        internal static string fileFilterOK7Any {
            get {
                return ResourceManager.GetString("fileFilterOK7Any", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Šifrovaný archiv|*.zip.ok7|Všechny soubory|*.*.
        /// </summary>
        internal static string fileFilterZIPOK7 {
            get {
                return ResourceManager.GetString("fileFilterZIPOK7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá prostředek typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap icon_decrypt {
            get {
                object obj = ResourceManager.GetObject("icon_decrypt", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhledá prostředek typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap icon_encrypt {
            get {
                object obj = ResourceManager.GetObject("icon_encrypt", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhledá prostředek typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap icon_shred {
            get {
                object obj = ResourceManager.GetObject("icon_shred", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Následující soubory budou zašifrovány..
        /// </summary>
        internal static string lblEncryptFilesSummary {
            get {
                return ResourceManager.GetString("lblEncryptFilesSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Následujíci soubory a adresáře budou bezpečně smazány..
        /// </summary>
        internal static string lblShredFilesSummary {
            get {
                return ResourceManager.GetString("lblShredFilesSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Pokud přidáváte adresář, všechny soubory z něj i přímo v něm uvnitř budou zašifrovány.\r\nPokud chcete zašifrovat pouze soubory v adresáři, přidejte místo něj soubory (ctrl+A) že adresáře (ctrl+O).\r\n\r\n.
        /// </summary>
        internal static string msgAddDirEncrypt {
            get {
                return ResourceManager.GetString("msgAddDirEncrypt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Pokud přidáváte adresář, všechny soubory z něj i přímo v něm uvnitř budou bezpečně smazány.\r\nPokud chcete smazat pouze soubory v adresáři, přidejte místo něj soubory (ctrl+A) nebo adresáře (ctrl+O).\r\n\r\n.
        /// </summary>
        internal static string msgAddDirShred {
            get {
                return ResourceManager.GetString("msgAddDirShred", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Opravdu chcete zrušit tuto operaci?.
        /// </summary>
        internal static string msgCancelQuestion {
            get {
                return ResourceManager.GetString("msgCancelQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Veřejný klíč v certifikátu není platný. Opravdu chcete tento certifikát původce šifrovaného souboru použít?.
        /// </summary>
        internal static string msgCerInvalidReallyUseQuestion {
            get {
                return ResourceManager.GetString("msgCerInvalidReallyUseQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Dokončeno.
        /// </summary>
        internal static string msgCompleted {
            get {
                return ResourceManager.GetString("msgCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Dešifrování souborů..
        /// </summary>
        internal static string msgDecryptingFile {
            get {
                return ResourceManager.GetString("msgDecryptingFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Čtení šifrovaného souboru..
        /// </summary>
        internal static string msgDecryptingFileOnlyReading {
            get {
                return ResourceManager.GetString("msgDecryptingFileOnlyReading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Dešifrování úspěšně dokončeno..
        /// </summary>
        internal static string msgDecryptionCompleted {
            get {
                return ResourceManager.GetString("msgDecryptionCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Probíhá dešifrování....
        /// </summary>
        internal static string msgDecryptionInProgress {
            get {
                return ResourceManager.GetString("msgDecryptionInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Vyberte složku, do které se uloží dešifrované soubory..
        /// </summary>
        internal static string msgDecryptOutputDir {
            get {
                return ResourceManager.GetString("msgDecryptOutputDir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Šifrování souboru..
        /// </summary>
        internal static string msgEncryptingFile {
            get {
                return ResourceManager.GetString("msgEncryptingFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Proces šifrování úspěšně dokončen..
        /// </summary>
        internal static string msgEncryptionCompleted {
            get {
                return ResourceManager.GetString("msgEncryptionCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Probíhá šifrování....
        /// </summary>
        internal static string msgEncryptionInProgress {
            get {
                return ResourceManager.GetString("msgEncryptionInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Odšifrování archivu selhalo..
        /// </summary>
        internal static string msgExtractionFailed {
            get {
                return ResourceManager.GetString("msgExtractionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Soubor pod názvem %1 už existuje..
        /// </summary>
        internal static string msgFileAlreadyExists {
            get {
                return ResourceManager.GetString("msgFileAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Zapsat soubor?.
        /// </summary>
        internal static string msgFileAlreadyExistsQuestion {
            get {
                return ResourceManager.GetString("msgFileAlreadyExistsQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Soubor již existuje.
        /// </summary>
        internal static string msgFileAlreadyExistsTitle {
            get {
                return ResourceManager.GetString("msgFileAlreadyExistsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Finalizace..
        /// </summary>
        internal static string msgFinishing {
            get {
                return ResourceManager.GetString("msgFinishing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Operace byla zrušena..
        /// </summary>
        internal static string msgOpCancelled {
            get {
                return ResourceManager.GetString("msgOpCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Ruším operaci %1 (%2).
        /// </summary>
        internal static string msgOpCancelling {
            get {
                return ResourceManager.GetString("msgOpCancelling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Operace selhala..
        /// </summary>
        internal static string msgOpFailed {
            get {
                return ResourceManager.GetString("msgOpFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Probíhá inicializace..
        /// </summary>
        internal static string msgOpStarting {
            get {
                return ResourceManager.GetString("msgOpStarting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Opravdu chcete po vás vybrané soubory a adresáře smazat?.
        /// </summary>
        internal static string msgShredConfirm {
            get {
                return ResourceManager.GetString("msgShredConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Soubory byly úspěšné smazány..
        /// </summary>
        internal static string msgShreddingCompleted {
            get {
                return ResourceManager.GetString("msgShreddingCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Odstraňování dešifrovaného souboru..
        /// </summary>
        internal static string msgShreddingDecryptedFiles {
            get {
                return ResourceManager.GetString("msgShreddingDecryptedFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Odstraňuji adresáře a jejich obsah..
        /// </summary>
        internal static string msgShreddingDirs {
            get {
                return ResourceManager.GetString("msgShreddingDirs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Odstraňování šifrovaného souboru po šifrování..
        /// </summary>
        internal static string msgShreddingEncryptedFile {
            get {
                return ResourceManager.GetString("msgShreddingEncryptedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Odstraňování dešifrovaných souborů..
        /// </summary>
        internal static string msgShreddingExtractedFiles {
            get {
                return ResourceManager.GetString("msgShreddingExtractedFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Odstraňování souboru..
        /// </summary>
        internal static string msgShreddingFile {
            get {
                return ResourceManager.GetString("msgShreddingFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Při mazání došlo k chybám (%1 operací z %2 selhalo).
        /// </summary>
        internal static string msgShredHadProblems {
            get {
                return ResourceManager.GetString("msgShredHadProblems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Probíhá mazání....
        /// </summary>
        internal static string msgShredInProgress {
            get {
                return ResourceManager.GetString("msgShredInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá prostředek typu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap telvator_cs_left {
            get {
                object obj = ResourceManager.GetObject("telvator_cs_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhledá prostředek typu System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon TelvaTorFileIcon {
            get {
                object obj = ResourceManager.GetObject("TelvaTorFileIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný Bytů.
        /// </summary>
        internal static string strBytes {
            get {
                return ResourceManager.GetString("strBytes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný GB.
        /// </summary>
        internal static string strGBytes {
            get {
                return ResourceManager.GetString("strGBytes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný KB.
        /// </summary>
        internal static string strKBytes {
            get {
                return ResourceManager.GetString("strKBytes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá zlokalizovaný řetězec podobný MB.
        /// </summary>
        internal static string strMBytes {
            get {
                return ResourceManager.GetString("strMBytes", resourceCulture);
            }
        }
    }
}
