using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DALSANOShared.Properties;

namespace DALSANOShared {
  /// <summary>
  /// Базовый класс для сборки коннекшнов к DALSANO устройствам.
  /// В случае если найдено несколько устройств то запускается процедура выбора устройства из списка.
  /// </summary>
  public abstract class ADeviceConnectionMulti : ADeviceConnection {
    /// <summary>
    /// Индекс устройства найденного в списке доступных устройств
    /// </summary>
    protected byte? ConnectedDeviceIndex;

    /// <summary>
    /// Получить доступные для подключения устройства
    /// </summary>
    /// <returns>Словарь - [Индекс устройства, Имя]</returns>
    protected abstract Dictionary<byte, string> GetDeviceNames();

    /// <summary>
    /// Найти и подключить конкретное устройство по его имени/порту
    /// </summary>
    /// <param name="selectedIndex">Индекс в списке доступных устройств</param>
    protected abstract DeviceInfo FindSelectedDevice(byte? selectedIndex);

    /// <summary>
    /// Найти и подключить единичное устройство (с проверкой множественных устройств на линии)
    /// </summary>
    public sealed override DeviceInfo FindDevice() {
      // Выбранный индекс устройства если таковой даже неудачно был найден
      byte? index = null;

      // Пыаемся узнать индекс устройства (DALSANO Мультиком это - COMХ. где Х - это индекс)
      if (ConnectedDeviceIndex != null) index = ConnectedDeviceIndex;
      else {
        try {
          MethodInvoker inv = null;
          {
            Dictionary<byte, string> devNames = GetDeviceNames();
            // An empty device list returns null rather than throwing.
            if (devNames.Count == 0) {
              return null;
            }
            // A single device is taken without asking the user.
            if (devNames.Count == 1) {
              foreach(var kvp in devNames) {
                index = kvp.Key;
                break;
              }
            } else {
              // With several devices and no live owner form, no dialog is shown, index stays null,
              // and the selection error below is thrown.
              if (OwnerForm != null && !OwnerForm.IsDisposed) {
                if (inv == null) {
                  inv = () => {
                    var sdby = new SelectDeviceByIndex(devNames);
                    sdby.Closing += delegate (Object e, System.ComponentModel.CancelEventArgs r) {
                      // The captured index is set only when the dialog closes with OK. Cancel
                      // leaves it null.
                      if (sdby.DialogResult == DialogResult.OK) index = sdby.SelectedIndex;
                    };

                    sdby.ShowDialog();
                    sdby.Dispose();
                  };
                }
                // Invoke runs the dialog on the owner form's UI thread and waits for it to close,
                // so index is final before the check below.
                OwnerForm.Invoke(inv);
              }
            }
          }


        } catch (Exception) {
          // Any failure, including one from GetDeviceNames or the dialog, becomes this generic
          // localized message. The original exception is not kept.
          throw new Exception(Resources.CantFindDeviceOnAvailablePorts);
        }
      }

      if (index == null) throw new Exception(Resources.DeviceToProcessIsNotSelected);

      // Пробуем подключить конкретное устройство
      return FindSelectedDevice(index);
    }

    /// <summary>
    /// Clearing the stored index makes the next FindDevice list the devices again.
    /// </summary>
    public override void ResetConnectionContext() {
      ConnectedDeviceIndex = null;
      OwnerForm = null;
    }
  }
}
