namespace cz.ralnoria.telvator.file.Properties {
    /// <summary>
    ///   Třída prostředku pro vyhledávání lokalizovaných řetězců apod.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Vrací ukládanou instanci ResourceManager používanou touto třídou.
        /// </summary>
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Certifikát není určen k šifrování (jeho veřejný klíč není RSA nebo použití klíče nedovoluje šifrování klíčů).'.
        /// </summary>
        internal static string exCertNotForEncryption {
            get {
                return ResourceManager.GetString("exCertNotForEncryption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Certifikát {0} nebyl nalezen.'.
        /// </summary>
        internal static string exCertNotFound {
            get {
                return ResourceManager.GetString("exCertNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Certifikát není v tuto chvíli platný.'.
        /// </summary>
        internal static string exCertNotValidNow {
            get {
                return ResourceManager.GetString("exCertNotValidNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'V úložišti certifikátů nebyl nalezen certifikát příjemce s privátním klíčem; soubor nelze rozšifrovat.'.
        /// </summary>
        internal static string exCmsNoPrivateKey {
            get {
                return ResourceManager.GetString("exCmsNoPrivateKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Zašifrovaný soubor neobsahuje žádného příjemce.'.
        /// </summary>
        internal static string exCmsNoRecipients {
            get {
                return ResourceManager.GetString("exCmsNoRecipients", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Nebyl vybrán žádný použitelný certifikát příjemce.'.
        /// </summary>
        internal static string exCmsNoUsableRecipient {
            get {
                return ResourceManager.GetString("exCmsNoUsableRecipient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'DoD 5220.22-M (E), 3 průchody'.
        /// </summary>
        internal static string shredMethodDoDE {
            get {
                return ResourceManager.GetString("shredMethodDoDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'DoD 5220.22-M (ECE), 7 průchodů'.
        /// </summary>
        internal static string shredMethodDoDEcE {
            get {
                return ResourceManager.GetString("shredMethodDoDEcE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Gutmann, 35 průchodů'.
        /// </summary>
        internal static string shredMethodGutmann {
            get {
                return ResourceManager.GetString("shredMethodGutmann", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Řetězec odpovídá 'Jednoduchý, 1 průchod náhodnými daty'.
        /// </summary>
        internal static string shredMethodSimple {
            get {
                return ResourceManager.GetString("shredMethodSimple", resourceCulture);
            }
        }
    }
}
