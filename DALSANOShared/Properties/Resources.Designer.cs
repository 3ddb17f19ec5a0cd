namespace DALSANOShared.Properties {
  [System.Diagnostics.DebuggerNonUserCode()]
  [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
  public class Resources {
    private static System.Resources.ResourceManager resourceMan;
    private static System.Globalization.CultureInfo resourceCulture;

    internal Resources() {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    public static System.Resources.ResourceManager ResourceManager {
      get {
        if (object.ReferenceEquals(resourceMan, null)) {
          System.Resources.ResourceManager temp = new System.Resources.ResourceManager("DALSANOShared.Properties.Resources", typeof(Resources).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
    public static System.Globalization.CultureInfo Culture {
      get { return resourceCulture; }
      set { resourceCulture = value; }
    }

    public static string CantFindDeviceOnAvailablePorts {
      get { return ResourceManager.GetString("CantFindDeviceOnAvailablePorts", resourceCulture); }
    }

    public static string CantGetDeviceManufactureDate {
      get { return ResourceManager.GetString("CantGetDeviceManufactureDate", resourceCulture); }
    }

    public static string CantGetDeviceNumber {
      get { return ResourceManager.GetString("CantGetDeviceNumber", resourceCulture); }
    }

    public static string CantGetFirmwareVersion {
      get { return ResourceManager.GetString("CantGetFirmwareVersion", resourceCulture); }
    }

    public static string CantIntializePort {
      get { return ResourceManager.GetString("CantIntializePort", resourceCulture); }
    }

    public static string ConnectionIsNotInitialized {
      get { return ResourceManager.GetString("ConnectionIsNotInitialized", resourceCulture); }
    }

    public static string DeviceAssignDetachIntresection {
      get { return ResourceManager.GetString("DeviceAssignDetachIntresection", resourceCulture); }
    }

    public static string DeviceToProcessIsNotSelected {
      get { return ResourceManager.GetString("DeviceToProcessIsNotSelected", resourceCulture); }
    }

    public static System.Drawing.Bitmap error {
      get {
        object obj = ResourceManager.GetObject("error", resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
      }
    }

    public static string ErrorWhileClearingHistoryFromDevice {
      get { return ResourceManager.GetString("ErrorWhileClearingHistoryFromDevice", resourceCulture); }
    }

    public static string ErrorWhileGettingHistoryCount {
      get { return ResourceManager.GetString("ErrorWhileGettingHistoryCount", resourceCulture); }
    }

    public static string ErrorWhileReadingHistoryFromDevice {
      get { return ResourceManager.GetString("ErrorWhileReadingHistoryFromDevice", resourceCulture); }
    }

    public static string ErrorWhileResetingDose {
      get { return ResourceManager.GetString("ErrorWhileResetingDose", resourceCulture); }
    }

    public static string FoundDeviceIsNotDesired {
      get { return ResourceManager.GetString("FoundDeviceIsNotDesired", resourceCulture); }
    }

    public static string MROENTGEN_PER_HOUR_STR {
      get { return ResourceManager.GetString("MROENTGEN_PER_HOUR_STR", resourceCulture); }
    }

    public static string MROENTGEN_STR {
      get { return ResourceManager.GetString("MROENTGEN_STR", resourceCulture); }
    }

    public static string MSIEVERT_PER_HOUR_STR {
      get { return ResourceManager.GetString("MSIEVERT_PER_HOUR_STR", resourceCulture); }
    }

    public static string MSIEVERT_STR {
      get { return ResourceManager.GetString("MSIEVERT_STR", resourceCulture); }
    }

    public static string PortIsNotConnected {
      get { return ResourceManager.GetString("PortIsNotConnected", resourceCulture); }
    }

    public static string ThisDeviceIsAlreadyUsedByAnotherUser {
      get { return ResourceManager.GetString("ThisDeviceIsAlreadyUsedByAnotherUser", resourceCulture); }
    }

    public static string UnableGetDoseFromDevice {
      get { return ResourceManager.GetString("UnableGetDoseFromDevice", resourceCulture); }
    }

    public static string UnableResetDoseInDevice {
      get { return ResourceManager.GetString("UnableResetDoseInDevice", resourceCulture); }
    }

    public static string UnableToGetDeviceConfigurationParameter {
      get { return ResourceManager.GetString("UnableToGetDeviceConfigurationParameter", resourceCulture); }
    }

    public static string UnableToSetDeviceConfigurationParameter {
      get { return ResourceManager.GetString("UnableToSetDeviceConfigurationParameter", resourceCulture); }
    }

    public static string UnableToSetDeviceDatetime {
      get { return ResourceManager.GetString("UnableToSetDeviceDatetime", resourceCulture); }
    }
  }
}
