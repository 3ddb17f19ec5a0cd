namespace Module_PM1603.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Для добавления или удаления члена измените файл .ResX и снова запустите ResGen
    // с параметром /str или перезапустите VS.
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
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Module_PM1603.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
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
        ///   Ищет локализованную строку, похожую на Перезагрузка изделия.
        /// </summary>
        internal static string DeviceReset {
            get {
                return ResourceManager.GetString("DeviceReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Превышение порога предупредительной сигнализации по дозе.
        /// </summary>
        internal static string DoseAlarm1_Excess {
            get {
                return ResourceManager.GetString("DoseAlarm1_Excess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Превышение порога аварийной сигнализации по дозе.
        /// </summary>
        internal static string DoseAlarm2_Excess {
            get {
                return ResourceManager.GetString("DoseAlarm2_Excess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Мощность дозы эквивалента радиации.
        /// </summary>
        internal static string DoseRateValue {
            get {
                return ResourceManager.GetString("DoseRateValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Доза радиации.
        /// </summary>
        internal static string DoseValue {
            get {
                return ResourceManager.GetString("DoseValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка изделия.
        /// </summary>
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разряд батареи.
        /// </summary>
        internal static string LowVoltage {
            get {
                return ResourceManager.GetString("LowVoltage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Считыватель дозиметров РКС202.
        /// </summary>
        internal static string ModuleDescription {
            get {
                return ResourceManager.GetString("ModuleDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перегрузка по мощности дозы (начало).
        /// </summary>
        internal static string OverloadRate {
            get {
                return ResourceManager.GetString("OverloadRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перегрузка по мощности дозы (конец).
        /// </summary>
        internal static string OverloadRateEnd {
            get {
                return ResourceManager.GetString("OverloadRateEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Понижение ниже порога 1-го уровня предупредительной сигнализации по мощности дозы.
        /// </summary>
        internal static string RateAlarm1_Descent {
            get {
                return ResourceManager.GetString("RateAlarm1_Descent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Превышение порога 1-го уровня предупредительной сигнализации по мощности дозы.
        /// </summary>
        internal static string RateAlarm1_Excess {
            get {
                return ResourceManager.GetString("RateAlarm1_Excess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Понижение ниже порога 2-го уровня предупредительной сигнализации по мощности дозы.
        /// </summary>
        internal static string RateAlarm2_Descent {
            get {
                return ResourceManager.GetString("RateAlarm2_Descent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Превышение порога 2-го уровня предупредительной сигнализации по мощности дозы.
        /// </summary>
        internal static string RateAlarm2_Excess {
            get {
                return ResourceManager.GetString("RateAlarm2_Excess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сброс дозы.
        /// </summary>
        internal static string ResetDose {
            get {
                return ResourceManager.GetString("ResetDose", resourceCulture);
            }
        }
    }
}
