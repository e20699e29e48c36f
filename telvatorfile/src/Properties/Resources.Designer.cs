namespace cz.ralnoria.telvator.file.Properties {
    /// <summary>
    ///   Třída prostředku pro vyhledávání lokalizovaných řetězců apod.
    /// </summary>
    // Tato třída byla automaticky vygenerována třídou StronglyTypedResourceBuilder
    // pomocí programu, například ResGen nebo Visual Studio.
    // Funkci obnovíte úpravou souboru .ResX i opětovným spuštěním příkazu ResGen
    // s parametrem /str nebo obnovením sady Visual Studio.
    // Poslední aktualizace proběhla 1.3.2018 20:53:53.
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
        ///   Vrací ukládanou instanci ResourceManager používanou touto třídou.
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
        ///   vyhledávání prostředků pomocí této třídy prostředků určevané jazykem.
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
        ///   Řetězec odpovídá 'A'.
        /// </summary>
        internal static string charAll {
            get {
                return ResourceManager.GetString("charAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'N'.
        /// </summary>
        internal static string charNo {
            get {
                return ResourceManager.GetString("charNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'O'.
        /// </summary>
        internal static string charNone {
            get {
                return ResourceManager.GetString("charNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Y'.
        /// </summary>
        internal static string charYes {
            get {
                return ResourceManager.GetString("charYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Při šifrování je nutné zadat alespoň jeden šifrovací certifikát (-c <soubor>).'.
        /// </summary>
        internal static string exParamCertMissing {
            get {
                return ResourceManager.GetString("exParamCertMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Nelze při rozšifrování use zacházet s více, než jedním souborem.'.
        /// </summary>
        internal static string exParamDecryptMoarThanSingleFile {
            get {
                return ResourceManager.GetString("exParamDecryptMoarThanSingleFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Nelze zároveň šifrovat i rozšifrovat. Pokud používáte -d (--decrypt), nepoužívejte -e (--encrypt).'.
        /// </summary>
        internal static string exParamOpBoth {
            get {
                return ResourceManager.GetString("exParamOpBoth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Není jasné, jaká operace má proběhnout; Pro šifrování použijte parametr -e (--encrypt), pro dešifrování -d (--decrypt).'.
        /// </summary>
        internal static string exParamOpMissing {
            get {
                return ResourceManager.GetString("exParamOpMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Pro čtení dat pro dešifrování je nutné zadat jeden soubor pomocí (-s <soubor>).'.
        /// </summary>
        internal static string exParamSourceMissing {
            get {
                return ResourceManager.GetString("exParamSourceMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Pro čtení dat pro šifrování je nutné zadat alespoň jeden soubor (-s <soubor>).'.
        /// </summary>
        internal static string exParamSourcesMissing {
            get {
                return ResourceManager.GetString("exParamSourcesMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Zadán neznámý šifrovací algoritmus.'.
        /// </summary>
        internal static string exParamUnknownAlg {
            get {
                return ResourceManager.GetString("exParamUnknownAlg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Tvoje odpověď mi nedává pochopit, jak bych měl postupovat.'.
        /// </summary>
        internal static string msgBadAnswer {
            get {
                return ResourceManager.GetString("msgBadAnswer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Soubor už existuje, chceš do něj zapsat? [(Y)es/(N)o/(A)ll/(O)ne]: '.
        /// </summary>
        internal static string msgOverwriteFile {
            get {
                return ResourceManager.GetString("msgOverwriteFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Dostupné certifikáty:'.
        /// </summary>
        internal static string msgSelectCertificateHeading {
            get {
                return ResourceManager.GetString("msgSelectCertificateHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Tvůj výběr:'.
        /// </summary>
        internal static string msgSelectCertificateQuestion {
            get {
                return ResourceManager.GetString("msgSelectCertificateQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Zjednodušeně převádí typ System.Drawing.Icon (Ikona) na bajty.
        /// </summary>
        internal static System.Drawing.Icon TelvaTorFileIcon {
            get {
                object obj = ResourceManager.GetObject("TelvaTorFileIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Umožňuje specifikovat šifrovací algoritmus. Mezi dostupné patři RC2 (-a RC2), DES (-a 3DES) a AES (--algorithm AES). Pokud parametr není uveden, bude přednastaven AES.'.
        /// </summary>
        internal static string txtParamInfo_a {
            get {
                return ResourceManager.GetString("txtParamInfo_a", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Definice certifikátu, který bude použit pro šifrování důležitého. Pokud se jedná o certifikát uložený v souboru, zadejte PATH_k_SOUBORU, pokud je v úložišti certifikátů, zadejte cestu v podobě: \\UMISTENI_ULOZISTE\\JMENO_ULOZISTE\podle koho chceme rozpoznat. Pokud je zadáno více vstupů, je šifrováno více certifikáty. Parametr je nutné zadat.'.
        /// </summary>
        internal static string txtParamInfo_c {
            get {
                return ResourceManager.GetString("txtParamInfo_c", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Rozšifrovat vstupní data'.
        /// </summary>
        internal static string txtParamInfo_d {
            get {
                return ResourceManager.GetString("txtParamInfo_d", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Zašifrovat vstupní data'.
        /// </summary>
        internal static string txtParamInfo_e {
            get {
                return ResourceManager.GetString("txtParamInfo_e", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Nápověda k programu. Vygeneruje tento text na standardní výstup.'.
        /// </summary>
        internal static string txtParamInfo_h {
            get {
                return ResourceManager.GetString("txtParamInfo_h", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Umožňuje přepisovat soubory, aniž by byl uživatel vyzván.'.
        /// </summary>
        internal static string txtParamInfo_o {
            get {
                return ResourceManager.GetString("txtParamInfo_o", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Slouží k definici vstupního souboru pro šifrování/rozšifrování. Soubor/y může být/ou zadán jako argument programu. V tomto případě není nutné zadávat nic jiného.
        ///  Na pozici PATH_k_SOUBORU může být zadán i adresář; v takovém případě je zašifrován celý adresář i s podadresáři.'.
        /// </summary>
        internal static string txtParamInfo_s {
            get {
                return ResourceManager.GetString("txtParamInfo_s", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Slouží k definici podsložky, kam bude uložen výsledek operace. Parametr není nutné zadávat.
        ///Chování je rozdílné podle toho, zda je program spouštěn v režimu šifrování či v režimu dešifrování:
        ///- šifrování: PATH_k_SLOŽCE je složka, kam bude uložen zašifrovaný soubor.
        ///- dešifrování: PATH_k_SLOŽCE je složka, kam bude uložen rozšifrovaný soubor.
        ///Pokud není parametr zadán, bude zašifrovaný/rozšifrovaný soubor uložen do adresáře, ve kterém je spuštěn program.'.
        /// </summary>
        internal static string txtParamInfo_t {
            get {
                return ResourceManager.GetString("txtParamInfo_t", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'V případě, kdy je vstupem adresář, tento parametr zajistí, že se nepoužije komprimace. Parametr se používá pokud chceme u vstupního adresáře zachovat stejnou strukturu souborů i při výstupu.'.
        /// </summary>
        internal static string txtParamInfo_z {
            get {
                return ResourceManager.GetString("txtParamInfo_z", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Příklad dešifrování: telvatorfile -c "\\CurrentUser\My\286efa8dd0a4a048f73b81e69500b395d78ec7ed" -d secret.xls.ok7 -t /tmp/documents'.
        /// </summary>
        internal static string txtSampleDecryption {
            get {
                return ResourceManager.GetString("txtSampleDecryption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Příklad šifrování: telvatorfile -s secret.docs/* -s secret.xls/* -c "\\CurrentUser\My\286efa8dd0a4a048f73b81e69500b395d78ec7ed"
        ///'.
        /// </summary>
        internal static string txtSampleEncryption {
            get {
                return ResourceManager.GetString("txtSampleEncryption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Šifruje a dešifruje data pomocí standardu Cryptographic Message Syntax.
        ///Použití: telvatorfile [[{-e | --encrypt} | {-d | --decrypt}] [-s <soubor>] [-c <certifikat>] [-a <algoritmus>] [-e | --encrypt] [-d | --decrypt] [-s | --source <soubor>] [-t | --destination <soubor>] [-a | --algorithm <algoritmus>] [-c | --certificate <certifikát>] [-z | --keep-zip-file] [-o | --overwrite]
        ///kde:'.
        /// </summary>
        internal static string txtUsage {
            get {
                return ResourceManager.GetString("txtUsage", resourceCulture);
            }
        }
    }
}
