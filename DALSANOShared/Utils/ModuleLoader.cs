using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace DALSANOShared.Utils {
  public static class ModuleLoader {
    public delegate void ModuleLoaded(string moduleName);
    public static event ModuleLoaded moduleLoaded;

    public static List<IDeviceClass> MODULES = new List<IDeviceClass>();

    /// <summary> Метод загрузки модулей из папки </summary>
    /// <param name="sourceDirectory">Папка с модулями</param>
    /// <param name="moduleInterface">Имя интерфейса модуля</param>
    public static void LOAD(string sourceDirectory, string moduleInterface) {
      // Only .dll files directly in this folder are scanned, not subfolders. A missing folder
      // throws here, outside the per-file catch.
      string[] files = Directory.GetFiles(sourceDirectory, "*.dll");

      foreach (string file in files) {
        try {
          Assembly assembly = Assembly.LoadFile(file);
          Type[] aTypes = assembly.GetTypes(); //Получаем типы хранимые в текущей сборке
          foreach (Type aType in aTypes) {
            //Проверяем не является ли тип интерфейсом, который наследуется
            Type implementedInterface = aType.GetInterface(moduleInterface);
            // The abstract base class is skipped by comparing type names.
            if (implementedInterface != null && aType.ToString() != typeof(ADeviceClass).ToString()) {
              var inst = (IDeviceClass)Activator.CreateInstance(aType);
              // Plug-ins named "Module Example" are created but never listed or announced.
              if (inst.DeviceClassName != "Module Example") {
                // Each call appends, so loading the same folder twice lists the modules twice.
                MODULES.Add(inst);
                if (moduleLoaded != null) moduleLoaded(inst.DeviceClassName);
              }
            }
          }
        } catch (Exception) {
          // Any exception, including one from a single type's constructor, skips all remaining
          // types of that file.
          continue; // Some file is not an assembly
        }
      }
    }

    /// <summary>
    /// Returns the first module with this Guid, or null when none matches.
    /// </summary>
    public static IDeviceClass FIND_MODULE(Guid moduleGuid) {
      IDeviceClass m = null;
      foreach (var module in MODULES) {
        if (module.Guid == moduleGuid) {
          m = module;
          break;
        }
      }

      return m;
    }
  }
}
