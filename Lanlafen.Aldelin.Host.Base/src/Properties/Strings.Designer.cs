namespace Lanlafen.Aldelin.Host.Base.Properties {
    /// <summary>
    ///   Класс ресурсов со строгим типом для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lanlafen.Aldelin.Host.Base.Properties.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурсов со строгим типом.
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
        ///   Ищет локализованную строку, похожую на Canceled.
        /// </summary>
        internal static string Canceled {
            get {
                return ResourceManager.GetString("Canceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Complete.
        /// </summary>
        internal static string Complete {
            get {
                return ResourceManager.GetString("Complete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error.
        /// </summary>
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Assembly with the specified alias is already loaded..
        /// </summary>
        internal static string Ex_Assembly_with_the_specified_alias_is_already_loaded {
            get {
                return ResourceManager.GetString("Ex_Assembly_with_the_specified_alias_is_already_loaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Assembly with the specified alias is already loaded..
        /// </summary>
        internal static string Ex_Assembly_with_the_specified_full_name_is_already_loaded {
            get {
                return ResourceManager.GetString("Ex_Assembly_with_the_specified_full_name_is_already_loaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Workflow compilation failed..
        /// </summary>
        internal static string Ex_Workflow_compilation_failed {
            get {
                return ResourceManager.GetString("Ex_Workflow_compilation_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на InQueue.
        /// </summary>
        internal static string InQueue {
            get {
                return ResourceManager.GetString("InQueue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на New.
        /// </summary>
        internal static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Running.
        /// </summary>
        internal static string Running {
            get {
                return ResourceManager.GetString("Running", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error occured while loading assemblies, aborted..
        /// </summary>
        internal static string Str_Assemlies_Load_Exc {
            get {
                return ResourceManager.GetString("Str_Assemlies_Load_Exc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error ocured while building host site, aborted..
        /// </summary>
        internal static string Str_Domain_Build_Exc {
            get {
                return ResourceManager.GetString("Str_Domain_Build_Exc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error occured while sending host site name, aborted..
        /// </summary>
        internal static string Str_Error_Occured_While_Sending_Host_Site_Name {
            get {
                return ResourceManager.GetString("Str_Error_Occured_While_Sending_Host_Site_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Host site is already running..
        /// </summary>
        internal static string Str_Host_Provider_Already_Running {
            get {
                return ResourceManager.GetString("Str_Host_Provider_Already_Running", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Host site is not running..
        /// </summary>
        internal static string Str_Host_Provider_Is_Not_Running {
            get {
                return ResourceManager.GetString("Str_Host_Provider_Is_Not_Running", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error ocured while loading configuration file, aborted..
        /// </summary>
        internal static string Str_Load_Configuration_Exc {
            get {
                return ResourceManager.GetString("Str_Load_Configuration_Exc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Queue doesn&apos;t containt task with id = &quot;{0}&quot;.
        /// </summary>
        internal static string Str_Queue_Doesnt_Containt_Task_With_Id_X {
            get {
                return ResourceManager.GetString("Str_Queue_Doesnt_Containt_Task_With_Id_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Task with id = &quot;{0}&quot; not found in tasks dictionary.
        /// </summary>
        internal static string Str_Task_With_Id_X_Not_Found_In_Tasks_Collection {
            get {
                return ResourceManager.GetString("Str_Task_With_Id_X_Not_Found_In_Tasks_Collection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Unloading host site domain..
        /// </summary>
        internal static string Str_Unloading_Host_Site_Domain {
            get {
                return ResourceManager.GetString("Str_Unloading_Host_Site_Domain", resourceCulture);
            }
        }
    }
}
