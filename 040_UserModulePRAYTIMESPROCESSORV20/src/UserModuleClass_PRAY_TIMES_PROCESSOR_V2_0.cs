/*
 * Connects control-system signals to a prayer-times engine object, using one data file to pass
 * settings from saving to calculating. At startup, FunctionMain gives the engine the data-file
 * path type, activates the license, publishes the result on MODULE_ISACTIVATED and runs one
 * calculation. A SAVEPARAMETERS push copies the current SELECT inputs into the engine and writes
 * them to DATA_FILE_PATH. A CALCULATE push reads that file back, mirrors every stored setting on
 * the matching ACTIVE output, then computes and publishes seven times, both formatted and
 * unformatted. A new selection changes the ACTIVE outputs and the published times only after a
 * save and then a calculate.
 */
using System;
using Crestron.Logos.SplusLibrary;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;

namespace UserModule_PRAY_TIMES_PROCESSOR_V2_0
{
    /// <summary>
    /// One instance owns one engine object and its signal set. The engine is the only state shared
    /// by the startup code and the two push handlers, and it keeps its settings between calls.
    /// </summary>
    public class UserModuleClass_PRAY_TIMES_PROCESSOR_V2_0 : SplusObject
    {
        /// <summary>
        /// Digital inputs and digital outputs are numbered separately, each from 0. So a SELECT
        /// input and its ACTIVE output need not share an index. For example, the Maghrib type
        /// select is digital input 1, but its ACTIVE mirror is digital output 0.
        /// </summary>
        private const uint CALCULATE__DigitalInput__ = 0u;
        private const uint MAGHRIBANGLEMIN_TYPE_SELECT__DigitalInput__ = 1u;
        private const uint MAGHRIBANGLEMIN_TYPE_ACTIVE__DigitalOutput__ = 0u;
        private const uint ISHAANGLEMIN_TYPE_SELECT__DigitalInput__ = 2u;
        private const uint ISHAANGLEMIN_TYPE_ACTIVE__DigitalOutput__ = 1u;
        private const uint SAVEPARAMETERS__DigitalInput__ = 3u;
        private const uint MODULE_ISACTIVATED__DigitalOutput__ = 2u;
        /// <summary>
        /// Analog inputs run from 0 to 21 and analog outputs from 0 to 21, and each SELECT/ACTIVE
        /// pair shares one index. For example, calculation method is input 0 and output 0, and time
        /// format is input 21 and output 21.
        /// </summary>
        private const uint CALCULATIONMETHOD_SELECT__AnalogSerialInput__ = 0u;
        private const uint CALCULATIONMETHOD_ACTIVE__AnalogSerialOutput__ = 0u;
        private const uint JURISTICMETHOD_SELECT__AnalogSerialInput__ = 1u;
        private const uint JURISTICMETHOD_ACTIVE__AnalogSerialOutput__ = 1u;
        private const uint HIGHLATITUDESMETHOD_SELECT__AnalogSerialInput__ = 2u;
        private const uint HIGHLATITUDESMETHOD_ACTIVE__AnalogSerialOutput__ = 2u;
        private const uint FAJRANGLE_SELECT__AnalogSerialInput__ = 3u;
        private const uint FAJRANGLE_ACTIVE__AnalogSerialOutput__ = 3u;
        private const uint DHUHRMINUTES_SELECT__AnalogSerialInput__ = 4u;
        private const uint DHUHRMINUTES_ACTIVE__AnalogSerialOutput__ = 4u;
        private const uint MAGHRIBANGLEMIN_VALUE_SELECT__AnalogSerialInput__ = 5u;
        private const uint MAGHRIBANGLEMIN_VALUE_ACTIVE__AnalogSerialOutput__ = 5u;
        private const uint ISHAANGLEMIN_VALUE_SELECT__AnalogSerialInput__ = 6u;
        private const uint ISHAANGLEMIN_VALUE_ACTIVE__AnalogSerialOutput__ = 6u;
        private const uint MINUTEADJUSTMENT_FAJR_SELECT__AnalogSerialInput__ = 7u;
        private const uint MINUTEADJUSTMENT_FAJR_ACTIVE__AnalogSerialOutput__ = 7u;
        private const uint MINUTEADJUSTMENT_SUNRISE_SELECT__AnalogSerialInput__ = 8u;
        private const uint MINUTEADJUSTMENT_SUNRISE_ACTIVE__AnalogSerialOutput__ = 8u;
        private const uint MINUTEADJUSTMENT_DHUHR_SELECT__AnalogSerialInput__ = 9u;
        private const uint MINUTEADJUSTMENT_DHUHR_ACTIVE__AnalogSerialOutput__ = 9u;
        private const uint MINUTEADJUSTMENT_ASR_SELECT__AnalogSerialInput__ = 10u;
        private const uint MINUTEADJUSTMENT_ASR_ACTIVE__AnalogSerialOutput__ = 10u;
        private const uint MINUTEADJUSTMENT_SUNSET_SELECT__AnalogSerialInput__ = 11u;
        private const uint MINUTEADJUSTMENT_SUNSET_ACTIVE__AnalogSerialOutput__ = 11u;
        private const uint MINUTEADJUSTMENT_MAGHRIB_SELECT__AnalogSerialInput__ = 12u;
        private const uint MINUTEADJUSTMENT_MAGHRIB_ACTIVE__AnalogSerialOutput__ = 12u;
        private const uint MINUTEADJUSTMENT_ISHA_SELECT__AnalogSerialInput__ = 13u;
        private const uint MINUTEADJUSTMENT_ISHA_ACTIVE__AnalogSerialOutput__ = 13u;
        private const uint NOTIFTIMESHIFT_FAJR_SELECT__AnalogSerialInput__ = 14u;
        private const uint NOTIFTIMESHIFT_FAJR_ACTIVE__AnalogSerialOutput__ = 14u;
        private const uint NOTIFTIMESHIFT_SUNRISE_SELECT__AnalogSerialInput__ = 15u;
        private const uint NOTIFTIMESHIFT_SUNRISE_ACTIVE__AnalogSerialOutput__ = 15u;
        private const uint NOTIFTIMESHIFT_DHUHR_SELECT__AnalogSerialInput__ = 16u;
        private const uint NOTIFTIMESHIFT_DHUHR_ACTIVE__AnalogSerialOutput__ = 16u;
        private const uint NOTIFTIMESHIFT_ASR_SELECT__AnalogSerialInput__ = 17u;
        private const uint NOTIFTIMESHIFT_ASR_ACTIVE__AnalogSerialOutput__ = 17u;
        private const uint NOTIFTIMESHIFT_SUNSET_SELECT__AnalogSerialInput__ = 18u;
        private const uint NOTIFTIMESHIFT_SUNSET_ACTIVE__AnalogSerialOutput__ = 18u;
        private const uint NOTIFTIMESHIFT_MAGHRIB_SELECT__AnalogSerialInput__ = 19u;
        private const uint NOTIFTIMESHIFT_MAGHRIB_ACTIVE__AnalogSerialOutput__ = 19u;
        private const uint NOTIFTIMESHIFT_ISHA_SELECT__AnalogSerialInput__ = 20u;
        private const uint NOTIFTIMESHIFT_ISHA_ACTIVE__AnalogSerialOutput__ = 20u;
        private const uint TIMEFORMAT_SELECT__AnalogSerialInput__ = 21u;
        private const uint TIMEFORMAT_ACTIVE__AnalogSerialOutput__ = 21u;
        /// <summary>
        /// String outputs continue the output numbering from 22 through 37, after analog outputs
        /// 0–21. Latitude and longitude come first, then the seven formatted times, then the seven
        /// unformatted ones.
        /// </summary>
        private const uint LATITUDE_ACTIVE__AnalogSerialOutput__ = 22u;
        private const uint LONGITUDE_ACTIVE__AnalogSerialOutput__ = 23u;
        private const uint FAJRTIME__AnalogSerialOutput__ = 24u;
        private const uint SUNRISETIME__AnalogSerialOutput__ = 25u;
        private const uint DHUHRTIME__AnalogSerialOutput__ = 26u;
        private const uint ASRTIME__AnalogSerialOutput__ = 27u;
        private const uint SUNSETTIME__AnalogSerialOutput__ = 28u;
        private const uint MAGHRIBTIME__AnalogSerialOutput__ = 29u;
        private const uint ISHATIME__AnalogSerialOutput__ = 30u;
        private const uint FAJRTIME_UNFORMATTED__AnalogSerialOutput__ = 31u;
        private const uint SUNRISETIME_UNFORMATTED__AnalogSerialOutput__ = 32u;
        private const uint DHUHRTIME_UNFORMATTED__AnalogSerialOutput__ = 33u;
        private const uint ASRTIME_UNFORMATTED__AnalogSerialOutput__ = 34u;
        private const uint SUNSETTIME_UNFORMATTED__AnalogSerialOutput__ = 35u;
        private const uint MAGHRIBTIME_UNFORMATTED__AnalogSerialOutput__ = 36u;
        private const uint ISHATIME_UNFORMATTED__AnalogSerialOutput__ = 37u;
        /// <summary>
        /// Parameter indexes start at 10 and run through 13. They are registered under these
        /// numbers in LogosSplusInitialize.
        /// </summary>
        private const uint LICENSE_KEY_OR_FILE_PATH__Parameter__ = 10u;
        private const uint ACTIVATION_KEY__Parameter__ = 11u;
        private const uint DATA_FILE_PATH__Parameter__ = 12u;
        private const uint DATA_FILE_PATH_TYPE__Parameter__ = 13u;

        /// <summary>
        /// Each field is bound to the index of the same name in LogosSplusInitialize. SELECT inputs
        /// have no change handlers; they are read only when SAVECALCULATIONPARAMETERS runs.
        /// </summary>
        private DigitalInput CALCULATE;
        private DigitalInput MAGHRIBANGLEMIN_TYPE_SELECT;
        private DigitalOutput MAGHRIBANGLEMIN_TYPE_ACTIVE;
        private DigitalInput ISHAANGLEMIN_TYPE_SELECT;
        private DigitalOutput ISHAANGLEMIN_TYPE_ACTIVE;
        private DigitalInput SAVEPARAMETERS;
        private DigitalOutput MODULE_ISACTIVATED;
        private AnalogInput CALCULATIONMETHOD_SELECT;
        private AnalogOutput CALCULATIONMETHOD_ACTIVE;
        private AnalogInput JURISTICMETHOD_SELECT;
        private AnalogOutput JURISTICMETHOD_ACTIVE;
        private AnalogInput HIGHLATITUDESMETHOD_SELECT;
        private AnalogOutput HIGHLATITUDESMETHOD_ACTIVE;
        private AnalogInput FAJRANGLE_SELECT;
        private AnalogOutput FAJRANGLE_ACTIVE;
        private AnalogInput DHUHRMINUTES_SELECT;
        private AnalogOutput DHUHRMINUTES_ACTIVE;
        private AnalogInput MAGHRIBANGLEMIN_VALUE_SELECT;
        private AnalogOutput MAGHRIBANGLEMIN_VALUE_ACTIVE;
        private AnalogInput ISHAANGLEMIN_VALUE_SELECT;
        private AnalogOutput ISHAANGLEMIN_VALUE_ACTIVE;
        private AnalogInput MINUTEADJUSTMENT_FAJR_SELECT;
        private AnalogOutput MINUTEADJUSTMENT_FAJR_ACTIVE;
        private AnalogInput MINUTEADJUSTMENT_SUNRISE_SELECT;
        private AnalogOutput MINUTEADJUSTMENT_SUNRISE_ACTIVE;
        private AnalogInput MINUTEADJUSTMENT_DHUHR_SELECT;
        private AnalogOutput MINUTEADJUSTMENT_DHUHR_ACTIVE;
        private AnalogInput MINUTEADJUSTMENT_ASR_SELECT;
        private AnalogOutput MINUTEADJUSTMENT_ASR_ACTIVE;
        private AnalogInput MINUTEADJUSTMENT_SUNSET_SELECT;
        private AnalogOutput MINUTEADJUSTMENT_SUNSET_ACTIVE;
        private AnalogInput MINUTEADJUSTMENT_MAGHRIB_SELECT;
        private AnalogOutput MINUTEADJUSTMENT_MAGHRIB_ACTIVE;
        private AnalogInput MINUTEADJUSTMENT_ISHA_SELECT;
        private AnalogOutput MINUTEADJUSTMENT_ISHA_ACTIVE;
        private AnalogInput NOTIFTIMESHIFT_FAJR_SELECT;
        private AnalogOutput NOTIFTIMESHIFT_FAJR_ACTIVE;
        private AnalogInput NOTIFTIMESHIFT_SUNRISE_SELECT;
        private AnalogOutput NOTIFTIMESHIFT_SUNRISE_ACTIVE;
        private AnalogInput NOTIFTIMESHIFT_DHUHR_SELECT;
        private AnalogOutput NOTIFTIMESHIFT_DHUHR_ACTIVE;
        private AnalogInput NOTIFTIMESHIFT_ASR_SELECT;
        private AnalogOutput NOTIFTIMESHIFT_ASR_ACTIVE;
        private AnalogInput NOTIFTIMESHIFT_SUNSET_SELECT;
        private AnalogOutput NOTIFTIMESHIFT_SUNSET_ACTIVE;
        private AnalogInput NOTIFTIMESHIFT_MAGHRIB_SELECT;
        private AnalogOutput NOTIFTIMESHIFT_MAGHRIB_ACTIVE;
        private AnalogInput NOTIFTIMESHIFT_ISHA_SELECT;
        private AnalogOutput NOTIFTIMESHIFT_ISHA_ACTIVE;
        private AnalogInput TIMEFORMAT_SELECT;
        private AnalogOutput TIMEFORMAT_ACTIVE;
        /// <summary>
        /// These are filled only by CALCULATETIMES, from engine getters after a file read. Nothing
        /// in this class writes latitude or longitude into the engine.
        /// </summary>
        private StringOutput LATITUDE_ACTIVE;
        private StringOutput LONGITUDE_ACTIVE;
        private StringOutput FAJRTIME;
        private StringOutput SUNRISETIME;
        private StringOutput DHUHRTIME;
        private StringOutput ASRTIME;
        private StringOutput SUNSETTIME;
        private StringOutput MAGHRIBTIME;
        private StringOutput ISHATIME;
        private StringOutput FAJRTIME_UNFORMATTED;
        private StringOutput SUNRISETIME_UNFORMATTED;
        private StringOutput DHUHRTIME_UNFORMATTED;
        private StringOutput ASRTIME_UNFORMATTED;
        private StringOutput SUNSETTIME_UNFORMATTED;
        private StringOutput MAGHRIBTIME_UNFORMATTED;
        private StringOutput ISHATIME_UNFORMATTED;
        /// <summary>
        /// The license value and activation key are passed unchanged, as strings, to
        /// ActivateLicense once at startup. Their format and checking belong to the engine.
        /// </summary>
        private StringParameter LICENSE_KEY_OR_FILE_PATH;
        private StringParameter ACTIVATION_KEY;
        /// <summary>
        /// Both save and calculate use this file path. CALCULATETIMES skips all work while it is
        /// empty.
        /// </summary>
        private StringParameter DATA_FILE_PATH;
        /// <summary>
        /// This value is copied into the engine's dataFilePathType field at startup, before the
        /// first file access. How it is read is up to the engine.
        /// </summary>
        private UShortParameter DATA_FILE_PATH_TYPE;
        private CrestronString[] PRAYTIMESUNFORMATTED;
        /// <summary>
        /// This is the single engine instance, created in LogosSimplSharpInitialize. Startup and
        /// both push handlers work on it, so settings written by one call remain for the next.
        /// </summary>
        private Crestron.PrayTimesEngine.PrayTimesEngine PRAYTIMESENGINE;
        private SplusNVRAM _SplusNVRAM;

        /// <summary>
        /// Pushes every SELECT input into the engine and then saves the engine's settings to
        /// DATA_FILE_PATH. It neither re-reads the file nor updates any ACTIVE output or time
        /// output, so those stay unchanged until CALCULATETIMES runs.
        /// </summary>
        private void SAVECALCULATIONPARAMETERS(SplusExecutionContext __context__)
        {
            // Method, juristic, high-latitude and time-format selections go in as signed ints via
            // IntValue. Any range checking is left to the engine setters.
            PRAYTIMESENGINE.setCalcMethod(CALCULATIONMETHOD_SELECT.IntValue);
            PRAYTIMESENGINE.setAsrMethod(JURISTICMETHOD_SELECT.IntValue);
            PRAYTIMESENGINE.setHighLatsMethod(HIGHLATITUDESMETHOD_SELECT.IntValue);
            PRAYTIMESENGINE.setTimeFormat(TIMEFORMAT_SELECT.IntValue);

            // Custom angles and minutes only apply to the custom calculation method
            if (CALCULATIONMETHOD_SELECT.UshortValue == 0)
            {
                // These four calls run only when CALCULATIONMETHOD_SELECT is 0. For any other
                // method, the engine's current Fajr, Dhuhr, Maghrib and Isha values are not
                // touched and are saved as they stand.
                PRAYTIMESENGINE.setFajrAngle(FAJRANGLE_SELECT.IntValue);
                PRAYTIMESENGINE.setDhuhrMinutes(DHUHRMINUTES_SELECT.IntValue);

                // One analog input serves as either minutes or an angle, chosen by the digital
                // type select. For example, with the type select high and a value of 10,
                // setMaghribMinutes(10) is called; with it low, setMaghribAngle(10) is called.
                if (Functions.TestForTrue(MAGHRIBANGLEMIN_TYPE_SELECT.Value))
                    PRAYTIMESENGINE.setMaghribMinutes(MAGHRIBANGLEMIN_VALUE_SELECT.IntValue);
                else
                    PRAYTIMESENGINE.setMaghribAngle(MAGHRIBANGLEMIN_VALUE_SELECT.IntValue);

                // This follows the same rule as Maghrib: type select high sends the value as Isha
                // minutes, low sends it as an Isha angle.
                if (Functions.TestForTrue(ISHAANGLEMIN_TYPE_SELECT.Value))
                    PRAYTIMESENGINE.setIshaMinutes(ISHAANGLEMIN_VALUE_SELECT.IntValue);
                else
                    PRAYTIMESENGINE.setIshaAngle(ISHAANGLEMIN_VALUE_SELECT.IntValue);
            }

            // Per-prayer minute adjustments are sent whatever calculation method is chosen.
            // IntValue keeps a negative analog value signed when it reaches the engine.
            PRAYTIMESENGINE.setAdjustmentMinutesFajr(MINUTEADJUSTMENT_FAJR_SELECT.IntValue);
            PRAYTIMESENGINE.setAdjustmentMinutesSunrise(MINUTEADJUSTMENT_SUNRISE_SELECT.IntValue);
            PRAYTIMESENGINE.setAdjustmentMinutesDhuhr(MINUTEADJUSTMENT_DHUHR_SELECT.IntValue);
            PRAYTIMESENGINE.setAdjustmentMinutesAsr(MINUTEADJUSTMENT_ASR_SELECT.IntValue);
            PRAYTIMESENGINE.setAdjustmentMinutesSunset(MINUTEADJUSTMENT_SUNSET_SELECT.IntValue);
            PRAYTIMESENGINE.setAdjustmentMinutesMaghrib(MINUTEADJUSTMENT_MAGHRIB_SELECT.IntValue);
            PRAYTIMESENGINE.setAdjustmentMinutesIsha(MINUTEADJUSTMENT_ISHA_SELECT.IntValue);

            // Notification time shifts are sent for all seven events regardless of method.
            PRAYTIMESENGINE.setNotificationTimeShiftFajr(NOTIFTIMESHIFT_FAJR_SELECT.IntValue);
            PRAYTIMESENGINE.setNotificationTimeShiftSunrise(NOTIFTIMESHIFT_SUNRISE_SELECT.IntValue);
            PRAYTIMESENGINE.setNotificationTimeShiftDhuhr(NOTIFTIMESHIFT_DHUHR_SELECT.IntValue);
            PRAYTIMESENGINE.setNotificationTimeShiftAsr(NOTIFTIMESHIFT_ASR_SELECT.IntValue);
            PRAYTIMESENGINE.setNotificationTimeShiftSunset(NOTIFTIMESHIFT_SUNSET_SELECT.IntValue);
            PRAYTIMESENGINE.setNotificationTimeShiftMaghrib(NOTIFTIMESHIFT_MAGHRIB_SELECT.IntValue);
            PRAYTIMESENGINE.setNotificationTimeShiftIsha(NOTIFTIMESHIFT_ISHA_SELECT.IntValue);

            // The write comes last so that the file holds every setter call above. Whatever string
            // DATA_FILE_PATH holds is passed as it is.
            PRAYTIMESENGINE.savePrayTimesParametersToFile(DATA_FILE_PATH.ToString());
        }

        /// <summary>
        /// Reloads settings from the data file, mirrors them on the ACTIVE outputs, and publishes
        /// freshly computed times. It is called from startup and from a CALCULATE push.
        /// </summary>
        private void CALCULATETIMES(SplusExecutionContext __context__)
        {
            // If the path is empty, nothing happens. The engine is not touched and every output
            // keeps its previous value, including the empty values it starts with before any run.
            if (Functions.Length(DATA_FILE_PATH) > 0)
            {
                // Load the stored parameters and show them as active
                PRAYTIMESENGINE.readPrayTimesParametersFromFile(DATA_FILE_PATH.ToString());

                // The read above must happen first, so the location and settings shown here are
                // those of the engine after loading the file.
                LATITUDE_ACTIVE.UpdateValue(PRAYTIMESENGINE.getLatitude());
                LONGITUDE_ACTIVE.UpdateValue(PRAYTIMESENGINE.getLongitude());

                // Engine getters return ints that are narrowed to 16 bits. In C#'s default
                // unchecked context, a value of -5 is output as 65531, its two's-complement form,
                // which a signed analog reading shows as -5 again.
                CALCULATIONMETHOD_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getCalcMethod();
                JURISTICMETHOD_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getAsrMethod();
                HIGHLATITUDESMETHOD_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getHighLatsMethod();
                TIMEFORMAT_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getTimeFormat();

                FAJRANGLE_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getFajrAngle();
                DHUHRMINUTES_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getDhuhrMinutes();
                // Type and value are read back as a pair, matching the select inputs used by
                // SAVECALCULATIONPARAMETERS: a digital type bit and one analog value that is
                // either minutes or an angle.
                MAGHRIBANGLEMIN_TYPE_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getMaghribParameterType();
                MAGHRIBANGLEMIN_VALUE_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getMaghribParameterValue();
                ISHAANGLEMIN_TYPE_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getIshaParameterType();
                ISHAANGLEMIN_VALUE_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getIshaParameterValue();

                MINUTEADJUSTMENT_FAJR_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getAdjustmentMinutesFajr();
                MINUTEADJUSTMENT_SUNRISE_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getAdjustmentMinutesSunrise();
                MINUTEADJUSTMENT_DHUHR_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getAdjustmentMinutesDhuhr();
                MINUTEADJUSTMENT_ASR_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getAdjustmentMinutesAsr();
                MINUTEADJUSTMENT_SUNSET_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getAdjustmentMinutesSunset();
                MINUTEADJUSTMENT_MAGHRIB_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getAdjustmentMinutesMaghrib();
                MINUTEADJUSTMENT_ISHA_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getAdjustmentMinutesIsha();

                NOTIFTIMESHIFT_FAJR_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getNotificationTimeShiftFajr();
                NOTIFTIMESHIFT_SUNRISE_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getNotificationTimeShiftSunrise();
                NOTIFTIMESHIFT_DHUHR_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getNotificationTimeShiftDhuhr();
                NOTIFTIMESHIFT_ASR_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getNotificationTimeShiftAsr();
                NOTIFTIMESHIFT_SUNSET_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getNotificationTimeShiftSunset();
                NOTIFTIMESHIFT_MAGHRIB_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getNotificationTimeShiftMaghrib();
                NOTIFTIMESHIFT_ISHA_ACTIVE.Value = (ushort)PRAYTIMESENGINE.getNotificationTimeShiftIsha();

                // Fetch the times and publish them
                PRAYTIMESENGINE.getPrayerTimes();

                // getPrayerTimes is called first so that these properties hold times computed from
                // the settings just loaded. Reading them before that call would give whatever the
                // engine last held.
                FAJRTIME.UpdateValue(PRAYTIMESENGINE.FajrTime);
                SUNRISETIME.UpdateValue(PRAYTIMESENGINE.SunriseTime);
                DHUHRTIME.UpdateValue(PRAYTIMESENGINE.DhuhrTime);
                ASRTIME.UpdateValue(PRAYTIMESENGINE.AsrTime);
                SUNSETTIME.UpdateValue(PRAYTIMESENGINE.SunsetTime);
                MAGHRIBTIME.UpdateValue(PRAYTIMESENGINE.MaghribTime);
                ISHATIME.UpdateValue(PRAYTIMESENGINE.IshaTime);

                // Each formatted time has an unformatted companion from the same computation, sent
                // on string outputs 31–37.
                FAJRTIME_UNFORMATTED.UpdateValue(PRAYTIMESENGINE.FajrTimeUnformatted);
                SUNRISETIME_UNFORMATTED.UpdateValue(PRAYTIMESENGINE.SunriseTimeUnformatted);
                DHUHRTIME_UNFORMATTED.UpdateValue(PRAYTIMESENGINE.DhuhrTimeUnformatted);
                ASRTIME_UNFORMATTED.UpdateValue(PRAYTIMESENGINE.AsrTimeUnformatted);
                SUNSETTIME_UNFORMATTED.UpdateValue(PRAYTIMESENGINE.SunsetTimeUnformatted);
                MAGHRIBTIME_UNFORMATTED.UpdateValue(PRAYTIMESENGINE.MaghribTimeUnformatted);
                ISHATIME_UNFORMATTED.UpdateValue(PRAYTIMESENGINE.IshaTimeUnformatted);
            }
        }

        /// <summary>
        /// Runs on a CALCULATE rising edge. SplusThreadStartCode supplies the execution context,
        /// and any exception from the engine or file access goes to ObjectCatchHandler instead of
        /// leaving the handler. ObjectFinallyHandler runs in every case, success or failure.
        /// </summary>
        private object CALCULATE_OnPush_0(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    CALCULATETIMES(__context__);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Runs on a SAVEPARAMETERS rising edge. It is wrapped the same way as the CALCULATE
        /// handler, so a failed save is passed to ObjectCatchHandler and the finally step still
        /// runs.
        /// </summary>
        private object SAVEPARAMETERS_OnPush_1(object __EventInfo__)
        {
            SignalEventArgs __SignalEventArg__ = (SignalEventArgs)__EventInfo__;
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusThreadStartCode(__SignalEventArg__);
                    SAVECALCULATIONPARAMETERS(__context__);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                ObjectFinallyHandler(__SignalEventArg__);
            }
            return this;
        }

        /// <summary>
        /// Startup order matters. The path type is set before the license step and before the first
        /// calculation so that file access uses it. If DATA_FILE_PATH is set, the outputs are
        /// filled at startup without any push.
        /// </summary>
        public override object FunctionMain(object __obj__)
        {
            try
            {
                try
                {
                    SplusExecutionContext __context__ = SplusFunctionMainStartCode();

                    PRAYTIMESENGINE.dataFilePathType = DATA_FILE_PATH_TYPE.Value;

                    // The int returned by ActivateLicense drives the digital output directly. For
                    // example, 1 sets it high and 0 sets it low. The calculation below runs
                    // whatever the result.
                    MODULE_ISACTIVATED.Value = (ushort)PRAYTIMESENGINE.ActivateLicense(LICENSE_KEY_OR_FILE_PATH.ToString(), ACTIVATION_KEY.ToString());

                    // This uses the same path as a CALCULATE push, so if a saved file exists, the
                    // times and ACTIVE outputs appear at startup.
                    CALCULATETIMES(__context__);
                }
                catch (Exception e)
                {
                    ObjectCatchHandler(e);
                }
            }
            finally
            {
                // Unlike the push handlers, there is no signal argument here, so the parameterless
                // overload is used.
                ObjectFinallyHandler();
            }
            return __obj__;
        }

        /// <summary>
        /// Builds every signal and parameter object and registers each one in its list under its
        /// index, then attaches the two push handlers. FunctionMain and the handlers depend on
        /// these fields.
        /// </summary>
        public override void LogosSplusInitialize()
        {
            // Hooks the host-name resolver from a new SocketInfo into InitialParametersClass.
            SocketInfo __socketinfo__ = new SocketInfo(1, this);
            InitialParametersClass.ResolveHostName = __socketinfo__.ResolveHostName;
            _SplusNVRAM = new SplusNVRAM(this);

            PRAYTIMESUNFORMATTED = new CrestronString[8];
            for (uint i = 0u; i < 8u; i++)
            {
                PRAYTIMESUNFORMATTED[i] = new CrestronString(CrestronStringEncoding.eEncodingASCII, 20, this);
            }

            // Each signal is built with its index and then added to the matching list under that
            // same index. This is how the constant numbers above tie a field to its place in the
            // list.
            CALCULATE = new DigitalInput(CALCULATE__DigitalInput__, this);
            m_DigitalInputList.Add(CALCULATE__DigitalInput__, CALCULATE);

            MAGHRIBANGLEMIN_TYPE_SELECT = new DigitalInput(MAGHRIBANGLEMIN_TYPE_SELECT__DigitalInput__, this);
            m_DigitalInputList.Add(MAGHRIBANGLEMIN_TYPE_SELECT__DigitalInput__, MAGHRIBANGLEMIN_TYPE_SELECT);

            ISHAANGLEMIN_TYPE_SELECT = new DigitalInput(ISHAANGLEMIN_TYPE_SELECT__DigitalInput__, this);
            m_DigitalInputList.Add(ISHAANGLEMIN_TYPE_SELECT__DigitalInput__, ISHAANGLEMIN_TYPE_SELECT);

            SAVEPARAMETERS = new DigitalInput(SAVEPARAMETERS__DigitalInput__, this);
            m_DigitalInputList.Add(SAVEPARAMETERS__DigitalInput__, SAVEPARAMETERS);

            MAGHRIBANGLEMIN_TYPE_ACTIVE = new DigitalOutput(MAGHRIBANGLEMIN_TYPE_ACTIVE__DigitalOutput__, this);
            m_DigitalOutputList.Add(MAGHRIBANGLEMIN_TYPE_ACTIVE__DigitalOutput__, MAGHRIBANGLEMIN_TYPE_ACTIVE);

            ISHAANGLEMIN_TYPE_ACTIVE = new DigitalOutput(ISHAANGLEMIN_TYPE_ACTIVE__DigitalOutput__, this);
            m_DigitalOutputList.Add(ISHAANGLEMIN_TYPE_ACTIVE__DigitalOutput__, ISHAANGLEMIN_TYPE_ACTIVE);

            MODULE_ISACTIVATED = new DigitalOutput(MODULE_ISACTIVATED__DigitalOutput__, this);
            m_DigitalOutputList.Add(MODULE_ISACTIVATED__DigitalOutput__, MODULE_ISACTIVATED);

            CALCULATIONMETHOD_SELECT = new AnalogInput(CALCULATIONMETHOD_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(CALCULATIONMETHOD_SELECT__AnalogSerialInput__, CALCULATIONMETHOD_SELECT);

            JURISTICMETHOD_SELECT = new AnalogInput(JURISTICMETHOD_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(JURISTICMETHOD_SELECT__AnalogSerialInput__, JURISTICMETHOD_SELECT);

            HIGHLATITUDESMETHOD_SELECT = new AnalogInput(HIGHLATITUDESMETHOD_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(HIGHLATITUDESMETHOD_SELECT__AnalogSerialInput__, HIGHLATITUDESMETHOD_SELECT);

            FAJRANGLE_SELECT = new AnalogInput(FAJRANGLE_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(FAJRANGLE_SELECT__AnalogSerialInput__, FAJRANGLE_SELECT);

            DHUHRMINUTES_SELECT = new AnalogInput(DHUHRMINUTES_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(DHUHRMINUTES_SELECT__AnalogSerialInput__, DHUHRMINUTES_SELECT);

            MAGHRIBANGLEMIN_VALUE_SELECT = new AnalogInput(MAGHRIBANGLEMIN_VALUE_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(MAGHRIBANGLEMIN_VALUE_SELECT__AnalogSerialInput__, MAGHRIBANGLEMIN_VALUE_SELECT);

            ISHAANGLEMIN_VALUE_SELECT = new AnalogInput(ISHAANGLEMIN_VALUE_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(ISHAANGLEMIN_VALUE_SELECT__AnalogSerialInput__, ISHAANGLEMIN_VALUE_SELECT);

            MINUTEADJUSTMENT_FAJR_SELECT = new AnalogInput(MINUTEADJUSTMENT_FAJR_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(MINUTEADJUSTMENT_FAJR_SELECT__AnalogSerialInput__, MINUTEADJUSTMENT_FAJR_SELECT);

            MINUTEADJUSTMENT_SUNRISE_SELECT = new AnalogInput(MINUTEADJUSTMENT_SUNRISE_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(MINUTEADJUSTMENT_SUNRISE_SELECT__AnalogSerialInput__, MINUTEADJUSTMENT_SUNRISE_SELECT);

            MINUTEADJUSTMENT_DHUHR_SELECT = new AnalogInput(MINUTEADJUSTMENT_DHUHR_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(MINUTEADJUSTMENT_DHUHR_SELECT__AnalogSerialInput__, MINUTEADJUSTMENT_DHUHR_SELECT);

            MINUTEADJUSTMENT_ASR_SELECT = new AnalogInput(MINUTEADJUSTMENT_ASR_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(MINUTEADJUSTMENT_ASR_SELECT__AnalogSerialInput__, MINUTEADJUSTMENT_ASR_SELECT);

            MINUTEADJUSTMENT_SUNSET_SELECT = new AnalogInput(MINUTEADJUSTMENT_SUNSET_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(MINUTEADJUSTMENT_SUNSET_SELECT__AnalogSerialInput__, MINUTEADJUSTMENT_SUNSET_SELECT);

            MINUTEADJUSTMENT_MAGHRIB_SELECT = new AnalogInput(MINUTEADJUSTMENT_MAGHRIB_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(MINUTEADJUSTMENT_MAGHRIB_SELECT__AnalogSerialInput__, MINUTEADJUSTMENT_MAGHRIB_SELECT);

            MINUTEADJUSTMENT_ISHA_SELECT = new AnalogInput(MINUTEADJUSTMENT_ISHA_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(MINUTEADJUSTMENT_ISHA_SELECT__AnalogSerialInput__, MINUTEADJUSTMENT_ISHA_SELECT);

            NOTIFTIMESHIFT_FAJR_SELECT = new AnalogInput(NOTIFTIMESHIFT_FAJR_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(NOTIFTIMESHIFT_FAJR_SELECT__AnalogSerialInput__, NOTIFTIMESHIFT_FAJR_SELECT);

            NOTIFTIMESHIFT_SUNRISE_SELECT = new AnalogInput(NOTIFTIMESHIFT_SUNRISE_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(NOTIFTIMESHIFT_SUNRISE_SELECT__AnalogSerialInput__, NOTIFTIMESHIFT_SUNRISE_SELECT);

            NOTIFTIMESHIFT_DHUHR_SELECT = new AnalogInput(NOTIFTIMESHIFT_DHUHR_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(NOTIFTIMESHIFT_DHUHR_SELECT__AnalogSerialInput__, NOTIFTIMESHIFT_DHUHR_SELECT);

            NOTIFTIMESHIFT_ASR_SELECT = new AnalogInput(NOTIFTIMESHIFT_ASR_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(NOTIFTIMESHIFT_ASR_SELECT__AnalogSerialInput__, NOTIFTIMESHIFT_ASR_SELECT);

            NOTIFTIMESHIFT_SUNSET_SELECT = new AnalogInput(NOTIFTIMESHIFT_SUNSET_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(NOTIFTIMESHIFT_SUNSET_SELECT__AnalogSerialInput__, NOTIFTIMESHIFT_SUNSET_SELECT);

            NOTIFTIMESHIFT_MAGHRIB_SELECT = new AnalogInput(NOTIFTIMESHIFT_MAGHRIB_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(NOTIFTIMESHIFT_MAGHRIB_SELECT__AnalogSerialInput__, NOTIFTIMESHIFT_MAGHRIB_SELECT);

            NOTIFTIMESHIFT_ISHA_SELECT = new AnalogInput(NOTIFTIMESHIFT_ISHA_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(NOTIFTIMESHIFT_ISHA_SELECT__AnalogSerialInput__, NOTIFTIMESHIFT_ISHA_SELECT);

            TIMEFORMAT_SELECT = new AnalogInput(TIMEFORMAT_SELECT__AnalogSerialInput__, this);
            m_AnalogInputList.Add(TIMEFORMAT_SELECT__AnalogSerialInput__, TIMEFORMAT_SELECT);

            CALCULATIONMETHOD_ACTIVE = new AnalogOutput(CALCULATIONMETHOD_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(CALCULATIONMETHOD_ACTIVE__AnalogSerialOutput__, CALCULATIONMETHOD_ACTIVE);

            JURISTICMETHOD_ACTIVE = new AnalogOutput(JURISTICMETHOD_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(JURISTICMETHOD_ACTIVE__AnalogSerialOutput__, JURISTICMETHOD_ACTIVE);

            HIGHLATITUDESMETHOD_ACTIVE = new AnalogOutput(HIGHLATITUDESMETHOD_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(HIGHLATITUDESMETHOD_ACTIVE__AnalogSerialOutput__, HIGHLATITUDESMETHOD_ACTIVE);

            FAJRANGLE_ACTIVE = new AnalogOutput(FAJRANGLE_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(FAJRANGLE_ACTIVE__AnalogSerialOutput__, FAJRANGLE_ACTIVE);

            DHUHRMINUTES_ACTIVE = new AnalogOutput(DHUHRMINUTES_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(DHUHRMINUTES_ACTIVE__AnalogSerialOutput__, DHUHRMINUTES_ACTIVE);

            MAGHRIBANGLEMIN_VALUE_ACTIVE = new AnalogOutput(MAGHRIBANGLEMIN_VALUE_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(MAGHRIBANGLEMIN_VALUE_ACTIVE__AnalogSerialOutput__, MAGHRIBANGLEMIN_VALUE_ACTIVE);

            ISHAANGLEMIN_VALUE_ACTIVE = new AnalogOutput(ISHAANGLEMIN_VALUE_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(ISHAANGLEMIN_VALUE_ACTIVE__AnalogSerialOutput__, ISHAANGLEMIN_VALUE_ACTIVE);

            MINUTEADJUSTMENT_FAJR_ACTIVE = new AnalogOutput(MINUTEADJUSTMENT_FAJR_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(MINUTEADJUSTMENT_FAJR_ACTIVE__AnalogSerialOutput__, MINUTEADJUSTMENT_FAJR_ACTIVE);

            MINUTEADJUSTMENT_SUNRISE_ACTIVE = new AnalogOutput(MINUTEADJUSTMENT_SUNRISE_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(MINUTEADJUSTMENT_SUNRISE_ACTIVE__AnalogSerialOutput__, MINUTEADJUSTMENT_SUNRISE_ACTIVE);

            MINUTEADJUSTMENT_DHUHR_ACTIVE = new AnalogOutput(MINUTEADJUSTMENT_DHUHR_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(MINUTEADJUSTMENT_DHUHR_ACTIVE__AnalogSerialOutput__, MINUTEADJUSTMENT_DHUHR_ACTIVE);

            MINUTEADJUSTMENT_ASR_ACTIVE = new AnalogOutput(MINUTEADJUSTMENT_ASR_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(MINUTEADJUSTMENT_ASR_ACTIVE__AnalogSerialOutput__, MINUTEADJUSTMENT_ASR_ACTIVE);

            MINUTEADJUSTMENT_SUNSET_ACTIVE = new AnalogOutput(MINUTEADJUSTMENT_SUNSET_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(MINUTEADJUSTMENT_SUNSET_ACTIVE__AnalogSerialOutput__, MINUTEADJUSTMENT_SUNSET_ACTIVE);

            MINUTEADJUSTMENT_MAGHRIB_ACTIVE = new AnalogOutput(MINUTEADJUSTMENT_MAGHRIB_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(MINUTEADJUSTMENT_MAGHRIB_ACTIVE__AnalogSerialOutput__, MINUTEADJUSTMENT_MAGHRIB_ACTIVE);

            MINUTEADJUSTMENT_ISHA_ACTIVE = new AnalogOutput(MINUTEADJUSTMENT_ISHA_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(MINUTEADJUSTMENT_ISHA_ACTIVE__AnalogSerialOutput__, MINUTEADJUSTMENT_ISHA_ACTIVE);

            NOTIFTIMESHIFT_FAJR_ACTIVE = new AnalogOutput(NOTIFTIMESHIFT_FAJR_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(NOTIFTIMESHIFT_FAJR_ACTIVE__AnalogSerialOutput__, NOTIFTIMESHIFT_FAJR_ACTIVE);

            NOTIFTIMESHIFT_SUNRISE_ACTIVE = new AnalogOutput(NOTIFTIMESHIFT_SUNRISE_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(NOTIFTIMESHIFT_SUNRISE_ACTIVE__AnalogSerialOutput__, NOTIFTIMESHIFT_SUNRISE_ACTIVE);

            NOTIFTIMESHIFT_DHUHR_ACTIVE = new AnalogOutput(NOTIFTIMESHIFT_DHUHR_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(NOTIFTIMESHIFT_DHUHR_ACTIVE__AnalogSerialOutput__, NOTIFTIMESHIFT_DHUHR_ACTIVE);

            NOTIFTIMESHIFT_ASR_ACTIVE = new AnalogOutput(NOTIFTIMESHIFT_ASR_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(NOTIFTIMESHIFT_ASR_ACTIVE__AnalogSerialOutput__, NOTIFTIMESHIFT_ASR_ACTIVE);

            NOTIFTIMESHIFT_SUNSET_ACTIVE = new AnalogOutput(NOTIFTIMESHIFT_SUNSET_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(NOTIFTIMESHIFT_SUNSET_ACTIVE__AnalogSerialOutput__, NOTIFTIMESHIFT_SUNSET_ACTIVE);

            NOTIFTIMESHIFT_MAGHRIB_ACTIVE = new AnalogOutput(NOTIFTIMESHIFT_MAGHRIB_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(NOTIFTIMESHIFT_MAGHRIB_ACTIVE__AnalogSerialOutput__, NOTIFTIMESHIFT_MAGHRIB_ACTIVE);

            NOTIFTIMESHIFT_ISHA_ACTIVE = new AnalogOutput(NOTIFTIMESHIFT_ISHA_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(NOTIFTIMESHIFT_ISHA_ACTIVE__AnalogSerialOutput__, NOTIFTIMESHIFT_ISHA_ACTIVE);

            TIMEFORMAT_ACTIVE = new AnalogOutput(TIMEFORMAT_ACTIVE__AnalogSerialOutput__, this);
            m_AnalogOutputList.Add(TIMEFORMAT_ACTIVE__AnalogSerialOutput__, TIMEFORMAT_ACTIVE);

            // String outputs are registered under 22–37, after the analog outputs' 0–21, in the
            // same order as their constants.
            LATITUDE_ACTIVE = new StringOutput(LATITUDE_ACTIVE__AnalogSerialOutput__, this);
            m_StringOutputList.Add(LATITUDE_ACTIVE__AnalogSerialOutput__, LATITUDE_ACTIVE);

            LONGITUDE_ACTIVE = new StringOutput(LONGITUDE_ACTIVE__AnalogSerialOutput__, this);
            m_StringOutputList.Add(LONGITUDE_ACTIVE__AnalogSerialOutput__, LONGITUDE_ACTIVE);

            FAJRTIME = new StringOutput(FAJRTIME__AnalogSerialOutput__, this);
            m_StringOutputList.Add(FAJRTIME__AnalogSerialOutput__, FAJRTIME);

            SUNRISETIME = new StringOutput(SUNRISETIME__AnalogSerialOutput__, this);
            m_StringOutputList.Add(SUNRISETIME__AnalogSerialOutput__, SUNRISETIME);

            DHUHRTIME = new StringOutput(DHUHRTIME__AnalogSerialOutput__, this);
            m_StringOutputList.Add(DHUHRTIME__AnalogSerialOutput__, DHUHRTIME);

            ASRTIME = new StringOutput(ASRTIME__AnalogSerialOutput__, this);
            m_StringOutputList.Add(ASRTIME__AnalogSerialOutput__, ASRTIME);

            SUNSETTIME = new StringOutput(SUNSETTIME__AnalogSerialOutput__, this);
            m_StringOutputList.Add(SUNSETTIME__AnalogSerialOutput__, SUNSETTIME);

            MAGHRIBTIME = new StringOutput(MAGHRIBTIME__AnalogSerialOutput__, this);
            m_StringOutputList.Add(MAGHRIBTIME__AnalogSerialOutput__, MAGHRIBTIME);

            ISHATIME = new StringOutput(ISHATIME__AnalogSerialOutput__, this);
            m_StringOutputList.Add(ISHATIME__AnalogSerialOutput__, ISHATIME);

            FAJRTIME_UNFORMATTED = new StringOutput(FAJRTIME_UNFORMATTED__AnalogSerialOutput__, this);
            m_StringOutputList.Add(FAJRTIME_UNFORMATTED__AnalogSerialOutput__, FAJRTIME_UNFORMATTED);

            SUNRISETIME_UNFORMATTED = new StringOutput(SUNRISETIME_UNFORMATTED__AnalogSerialOutput__, this);
            m_StringOutputList.Add(SUNRISETIME_UNFORMATTED__AnalogSerialOutput__, SUNRISETIME_UNFORMATTED);

            DHUHRTIME_UNFORMATTED = new StringOutput(DHUHRTIME_UNFORMATTED__AnalogSerialOutput__, this);
            m_StringOutputList.Add(DHUHRTIME_UNFORMATTED__AnalogSerialOutput__, DHUHRTIME_UNFORMATTED);

            ASRTIME_UNFORMATTED = new StringOutput(ASRTIME_UNFORMATTED__AnalogSerialOutput__, this);
            m_StringOutputList.Add(ASRTIME_UNFORMATTED__AnalogSerialOutput__, ASRTIME_UNFORMATTED);

            SUNSETTIME_UNFORMATTED = new StringOutput(SUNSETTIME_UNFORMATTED__AnalogSerialOutput__, this);
            m_StringOutputList.Add(SUNSETTIME_UNFORMATTED__AnalogSerialOutput__, SUNSETTIME_UNFORMATTED);

            MAGHRIBTIME_UNFORMATTED = new StringOutput(MAGHRIBTIME_UNFORMATTED__AnalogSerialOutput__, this);
            m_StringOutputList.Add(MAGHRIBTIME_UNFORMATTED__AnalogSerialOutput__, MAGHRIBTIME_UNFORMATTED);

            ISHATIME_UNFORMATTED = new StringOutput(ISHATIME_UNFORMATTED__AnalogSerialOutput__, this);
            m_StringOutputList.Add(ISHATIME_UNFORMATTED__AnalogSerialOutput__, ISHATIME_UNFORMATTED);

            // Parameters are registered under 10–13. FunctionMain reads DATA_FILE_PATH_TYPE,
            // LICENSE_KEY_OR_FILE_PATH and ACTIVATION_KEY, while DATA_FILE_PATH is used by both
            // save and calculate.
            DATA_FILE_PATH_TYPE = new UShortParameter(DATA_FILE_PATH_TYPE__Parameter__, this);
            m_ParameterList.Add(DATA_FILE_PATH_TYPE__Parameter__, DATA_FILE_PATH_TYPE);

            LICENSE_KEY_OR_FILE_PATH = new StringParameter(LICENSE_KEY_OR_FILE_PATH__Parameter__, this);
            m_ParameterList.Add(LICENSE_KEY_OR_FILE_PATH__Parameter__, LICENSE_KEY_OR_FILE_PATH);

            ACTIVATION_KEY = new StringParameter(ACTIVATION_KEY__Parameter__, this);
            m_ParameterList.Add(ACTIVATION_KEY__Parameter__, ACTIVATION_KEY);

            DATA_FILE_PATH = new StringParameter(DATA_FILE_PATH__Parameter__, this);
            m_ParameterList.Add(DATA_FILE_PATH__Parameter__, DATA_FILE_PATH);

            // Only these two inputs get handlers, and only for a push; a release triggers nothing.
            // Changing any SELECT input or type select has no effect until the next SAVEPARAMETERS
            // push.
            CALCULATE.OnDigitalPush.Add(new InputChangeHandlerWrapper(CALCULATE_OnPush_0, false));
            SAVEPARAMETERS.OnDigitalPush.Add(new InputChangeHandlerWrapper(SAVEPARAMETERS_OnPush_1, false));

            // The NVRAM structure has no members. It is populated and then assigned to the base
            // NVRAM property.
            _SplusNVRAM.PopulateCustomAttributeList(true);

            NVRAM = _SplusNVRAM;
        }

        /// <summary>
        /// The engine is created here, separately from signal setup. FunctionMain and both push
        /// handlers call into PRAYTIMESENGINE, so none of them can work before this assignment.
        /// </summary>
        public override void LogosSimplSharpInitialize()
        {
            PRAYTIMESENGINE = new Crestron.PrayTimesEngine.PrayTimesEngine();
        }

        /// <summary>
        /// All instance setup is handed to the base class. Signals and the engine are created
        /// later, in the two initialize overrides.
        /// </summary>
        public UserModuleClass_PRAY_TIMES_PROCESSOR_V2_0(string InstanceName, string ReferenceID, CrestronStringEncoding nEncodingType)
            : base(InstanceName, ReferenceID, nEncodingType)
        {
        }

        /// <summary>
        /// Returns 1 for null and 0 otherwise, an int flag instead of a bool.
        /// </summary>
        public int IsNull(object obj)
        {
            return (obj == null) ? 1 : 0;
        }

        private static CCriticalSection g_criticalSection = new CCriticalSection();

        /// <summary>
        /// This structure declares no fields, so no settings are kept in nonvolatile memory. They
        /// survive only through the data file.
        /// </summary>
        [SplusStructAttribute(-1, true, false)]
        public class SplusNVRAM : SplusStructureBase
        {
            public SplusNVRAM(SplusObject __caller__) : base(__caller__)
            {
            }
        }

        /// <summary>
        /// Hides the CEvent members with versions that return 1 or 0 instead of bool.
        /// </summary>
        public class __CEvent__ : CEvent
        {
            public __CEvent__()
            {
            }

            public new void Close()
            {
                base.Close();
            }

            public new int Reset()
            {
                // Returns 1 when the base Reset reports success, otherwise 0.
                return base.Reset() ? 1 : 0;
            }

            public new int Set()
            {
                return base.Set() ? 1 : 0;
            }

            /// <summary>
            /// Returns 1 if the event is signaled before timeOutInMs elapses, and 0 if the wait
            /// times out.
            /// </summary>
            public new int Wait(int timeOutInMs)
            {
                return base.Wait(timeOutInMs) ? 1 : 0;
            }
        }

        /// <summary>
        /// Hides the CMutex members in the same way, turning the boolean wait result into 1 or 0.
        /// </summary>
        public class __CMutex__ : CMutex
        {
            public __CMutex__()
            {
            }

            public new void Close()
            {
                base.Close();
            }

            public new void ReleaseMutex()
            {
                base.ReleaseMutex();
            }

            /// <summary>
            /// Returns 1 when the base WaitForMutex reports that the mutex was acquired, otherwise
            /// 0.
            /// </summary>
            public new int WaitForMutex()
            {
                return base.WaitForMutex() ? 1 : 0;
            }
        }
    }
}
