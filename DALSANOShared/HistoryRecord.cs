using System;

namespace DALSANOShared {
  public class HistoryRecord {
    public DateTime DateTime;
    public byte Channel;
    public double Value;
    public double DeviceDose;
    public byte ValueUnits;
    /// <summary>
    /// Codes 0–4 are defined in HistoryRecordType_Base below.
    /// </summary>
    public byte Type;
  }

  public static class HistoryRecordType_Base {
    public const byte EVENT_PASSED = 0; // Чисто контекстно - прошло какое-то событие

    public const byte USER_ASSIGN_DEVICE = 1; // Защиту взяли в руки
    public const byte USER_DETACH_DEVICE = 2; // Защиту убрали с тела

    /// <summary>
    /// Change since the last save rather than a running total.
    /// </summary>
    public const byte ACCUMULATED_DOSE_DELTA = 3; // Дельта накопленной дозы - насколько изменилась с прошлого сохранения (оно же начало смены)
    public const byte DOSE_RATE = 4; // Мощность дозы пользователя
  }
}
