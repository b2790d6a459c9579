/*
 * Flat data holder for one applied job's details: customer, operator, field, application and
 * weather values.
 */
using System;

public class AsAppliedFileViewModel {

    public long ID { get; set; }
    public long FileLibraryID { get; set; }
    public string JobName { get; set; }
    /// <summary>
    /// StartDate and EndDate are non-nullable, so an unset value reads as DateTime.MinValue rather
    /// than null.
    /// </summary>
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public string CustomerName { get; set; }
    public string CustomerAddress { get; set; }
    public string CustomerNumber { get; set; }
    public string OperatorName { get; set; }
    public string OperatorAddress { get; set; }
    public string OperatorLicense { get; set; }
    public string FieldName { get; set; }
    public string FieldSection { get; set; }
    public string FieldCounty { get; set; }
    public string FieldTownship { get; set; }
    public string FieldCrop { get; set; }
    /// <summary>
    /// Area, speed and weather readings are strings, so no number format or unit is enforced here;
    /// whatever fills them decides the text.
    /// </summary>
    public string FieldArea { get; set; }
    public string ApplicationType { get; set; }
    public string SoilCondition { get; set; }
    public string Moisture { get; set; }
    public string FieldBoundaryArea { get; set; }
    public string TipSize { get; set; }
    public string AverageSpeed { get; set; }
    public string WeatherObservationTime { get; set; }
    public string WeatherTemperature { get; set; }
    public string WeatherWindSpeed { get; set; }
    public string WeatherHumidity { get; set; }
    public string WeatherWindDirection { get; set; }
    public string Notes { get; set; }

}
