/*
 * Computes the day's seven solar times (Fajr, sunrise, Dhuhr, Asr, sunset, Maghrib, Isha) for a
 * latitude and longitude from a low-precision sun position model. It exposes them as formatted
 * strings, plus a second HHMM00 set moved earlier by per-prayer notification minutes. Settings
 * live in instance fields: method, Asr factor, high-latitude rule, format, minute offsets and
 * custom angles. They change through bounded setters and can be loaded from, or saved to, a text
 * file of key,value lines. Each getPrayerTimes variant runs computeDayTimes, which chains
 * computeTimes, adjustTimes and the formatters, then copies the results into the read-only
 * properties. Until ActivateLicense succeeds, only the first three times are published.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.CrestronXml;
using LicenseActivation;

namespace Crestron.PrayTimesEngine
{
    /// <summary>
    /// One instance holds one set of settings and the last computed times; the file path mode is
    /// the only setting shared by all instances.
    /// </summary>
    public class PrayTimesEngine
    {
        /// <summary>
        /// Prefix a license key must begin with before the activation check is attempted.
        /// </summary>
        private static string licenseKeyTag = "AMPT";
        /// <summary>
        /// Method IDs; each is both the value accepted by setCalcMethod and stored under
        /// calc_method, and the row index into methodParams, so the order here must match the rows
        /// filled in the constructor. CalculationMethodCount sizes that table and bounds
        /// setCalcMethod.
        /// </summary>
        private static int Custom = 0,
                    Jafari = 1,
                    Karachi = 2,
                    ISNA = 3,
                    MWL = 4,
                    Makkah = 5,
                    Egypt = 6,
                    EgyptBIS = 7,
                    Tehran = 8,
                    FixedIsha = 9,
                    UAE = 10,
                    Kuwait = 11,
                    Qatar = 12,
                    Algeria = 13,
                    Tunisia = 14,
                    Turkey = 15,
                    JAKIM = 16,
                    MUIS = 17,
                    SIHAT = 18,
                    UOIF = 19,
                    France15 = 20,
                    France18 = 21,
                    Russia = 22,
                    CalculationMethodCount = 23;
        
        /// <summary>
        /// High-latitude rule IDs used by setHighLatsMethod and nightPortion: None skips the
        /// adjustment, MidNight allows half the night, OneSeventh a seventh, AngleBased angle/60 of
        /// the night.
        /// </summary>
        private static int None = 0,
                    MidNight = 1,
                    OneSeventh = 2,
                    AngleBased = 3;
        
        /// <summary>
        /// Output format IDs for adjustTimesFormat; any other value, including the default 0, gives
        /// 24-hour HH:MM. setTimeFormat accepts only 0 to 2, so TimeOfDay is reached only through
        /// the two-argument overload used for the notification set.
        /// </summary>
        private static int Time12 = 1,
                    Time12NS = 2,
                    Floating = 3,
                    TimeOfDay = 4;
        
        /// <summary>
        /// Display names in the same order as every seven-element time array in this class, index 0
        /// Fajr through 6 Isha.
        /// </summary>
        public static string[] timeNames = new string[] {
            "Fajr",
            "Sunrise",
            "Dhuhr",
            "Asr",
            "Sunset",
            "Maghrib",
            "Isha"
        };
        
        private static string InvalidTime = "----"; // The string used for invalid times
        private static ushort _dataFilePathType = 0; // 1: Crestron internal folder, 0: Full path

        /// <summary>
        /// Instance property over a static field, so a value set through any instance changes path
        /// resolution in ReadFile and WriteFile for all instances.
        /// </summary>
        public ushort dataFilePathType
        {
            get { return _dataFilePathType; }
            set { _dataFilePathType = value; }
        }

        //---------------------- Local Variables -----------------------
        int asrJuristic,
            calcMethod = 3,
            dhuhrMinutes = 0,
            adjustHighLats = 1,
            timeFormat = 0,
            _adjustmentMinutesFajr = 0,
            _adjustmentMinutesSunrise = 0,
            _adjustmentMinutesDhuhr = 0,
            _adjustmentMinutesAsr = 0,
            _adjustmentMinutesSunset = 0,
            _adjustmentMinutesMaghrib = 0,
            _adjustmentMinutesIsha = 0,
            _notificationTimeShiftFajr = 0,
            _notificationTimeShiftSunrise = 0,
            _notificationTimeShiftDhuhr = 0,
            _notificationTimeShiftAsr = 0,
            _notificationTimeShiftSunset = 0,
            _notificationTimeShiftMaghrib = 0,
            _notificationTimeShiftIsha = 0;

        /// <summary>
        /// Latitude and longitude in degrees from the last getDatePrayerTimes call, and the Julian
        /// date at 0h shifted back by longitude/360 days; computeTime and computeMidDay add a day
        /// fraction to JDate.
        /// </summary>
        double lat,
               lng,
               JDate;

        /// <summary>
        /// timeZone is the whole-hour offset added to every time in adjustTimes; numIterations is
        /// how many passes computeTimes makes, each re-evaluating the sun at the previous pass's
        /// times.
        /// </summary>
        int timeZone,
            numIterations = 1;

        // The part of the processor's zone offset that is not a whole hour, in hours.
        double timeZoneFraction = 0;

        /// <summary>
        /// Formatted results of the last computation and its HHMM00 notification set;
        /// getDatePrayerTimes copies them into the property backing fields.
        /// </summary>
        string[] prayTimes,
                 unformattedPrayTimes;

        string timeZoneString,
               JDateString;

        int[] times = new int[7];

        /// <summary>
        /// One five-value row per method ID: Fajr angle, Maghrib type, Maghrib value, Isha type,
        /// Isha value. Type 0 means the value is a depression angle in degrees; type 1 means it is
        /// minutes after the previous event.
        /// </summary>
        double[][] methodParams;

        /// <summary>
        /// trialStartDate records JDate of the first computation made while locked; 0 means none
        /// has been made yet.
        /// </summary>
        double trialStartDate = 0, activeTrialDays = 0;

        /// <summary>
        /// Device identity passed to the license check; set once in the constructor.
        /// </summary>
        string _deviceSerialNumber;

        LicenseManager licenseManager;
        /// <summary>
        /// Set only by ActivateLicense; while false, getDatePrayerTimes publishes Fajr, sunrise and
        /// Dhuhr only.
        /// </summary>
        bool _systemUnlocked;

        /// <summary>
        /// Backing fields for the properties; they hold these placeholders until the first
        /// computation and afterwards keep the last values until getDatePrayerTimes overwrites
        /// them.
        /// </summary>
        string _fajrTime = "0:00", _sunriseTime = "0:00", _dhuhrTime = "0:00", _asrTime = "0:00", _sunsetTime = "0:00", _maghribTime = "0:00", _ishaTime = "0:00",
            _fajrTimeUnformatted = "0:00", _sunriseTimeUnformatted = "0:00", _dhuhrTimeUnformatted = "0:00", _asrTimeUnformatted = "0:00", _sunsetTimeUnformatted = "0:00", _maghribTimeUnformatted = "0:00", _ishaTimeUnformatted = "0:00";

        /// <summary>
        /// Coordinates kept as text exactly as read from the file or set by the defaults, and
        /// written back unchanged by WriteFile; getPrayerTimes parses them on each call.
        /// </summary>
        string _latitudeString = "";
        string _longitudeString = "";

        public string FajrTime { get { return _fajrTime; } }
        public string SunriseTime { get { return _sunriseTime; } }
        public string DhuhrTime { get { return _dhuhrTime; } }
        public string AsrTime { get { return _asrTime; } }
        public string SunsetTime { get { return _sunsetTime; } }
        public string MaghribTime { get { return _maghribTime; } }
        public string IshaTime { get { return _ishaTime; } }

        public string FajrTimeUnformatted { get { return _fajrTimeUnformatted; } }
        public string SunriseTimeUnformatted { get { return _sunriseTimeUnformatted; } }
        public string DhuhrTimeUnformatted { get { return _dhuhrTimeUnformatted; } }
        public string AsrTimeUnformatted { get { return _asrTimeUnformatted; } }
        public string SunsetTimeUnformatted { get { return _sunsetTimeUnformatted; } }
        public string MaghribTimeUnformatted { get { return _maghribTimeUnformatted; } }
        public string IshaTimeUnformatted { get { return _ishaTimeUnformatted; } }

        /// <summary>
        /// Builds the method table and the device identity. No settings file is read here, so
        /// calcMethod stays ISNA (3), Asr factor 1 and the midnight high-latitude rule until
        /// setters or readPrayTimesParametersFromFile change them.
        /// </summary>
        public PrayTimesEngine()
        {
            // Rows are indexed by the method IDs above; the Custom row starts equal to the MWL row
            // and is overwritten by setCustomParams.
            methodParams = new double[CalculationMethodCount][];

            /* fajr angle, maghrib type, maghrib value, isha type, isha value */
            methodParams[Custom] = new double[] { 18, 1, 0, 0, 17 };
            // Jafari and Tehran are the only rows with Maghrib type 0, so their Maghrib comes from
            // a 4 and 4.5 degree depression; Makkah, FixedIsha, UAE and Qatar have Isha type 1, 90
            // minutes after Maghrib.
            methodParams[Jafari] = new double[] { 16, 0, 4, 0, 14 };
            methodParams[Karachi] = new double[] { 18, 1, 0, 0, 18 };
            methodParams[ISNA] = new double[] { 15, 1, 0, 0, 15 };
            methodParams[MWL] = new double[] { 18, 1, 0, 0, 17 };
            methodParams[Makkah] = new double[] { 18.5, 1, 0, 1, 90 };
            methodParams[Egypt] = new double[] { 19.5, 1, 0, 0, 17.5 };
            methodParams[EgyptBIS] = new double[] { 20, 1, 0, 0, 18 };
            methodParams[Tehran] = new double[] { 17.7, 0, 4.5, 0, 15 };
            methodParams[FixedIsha] = new double[] { 19.5, 1, 0, 1, 90 };
            methodParams[UAE] = new double[] { 19.5, 1, 0, 1, 90 };
            methodParams[Kuwait] = new double[] { 18, 1, 0, 0, 17.5 };
            methodParams[Qatar] = new double[] { 18, 1, 0, 1, 90 };
            methodParams[Algeria] = new double[] { 18, 1, 0, 0, 17 };
            methodParams[Tunisia] = new double[] { 18, 1, 0, 0, 18 };
            methodParams[Turkey] = new double[] { 18, 1, 0, 0, 17 };
            methodParams[JAKIM] = new double[] { 20, 1, 0, 0, 18 };
            methodParams[MUIS] = new double[] { 20, 1, 0, 0, 18 };
            methodParams[SIHAT] = new double[] { 20, 1, 0, 0, 18 };
            methodParams[UOIF] = new double[] { 12, 1, 0, 0, 12 };
            methodParams[France15] = new double[] { 15, 1, 0, 0, 15 };
            methodParams[France18] = new double[] { 18, 1, 0, 0, 18 };
            methodParams[Russia] = new double[] { 16, 1, 0, 0, 15 };

            licenseManager = new LicenseManager();

            _deviceSerialNumber = CrestronEnvironment.SystemInfo.SerialNumber;
            if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
            {
                // Server platform: the MAC address is returned colon delimited; strip the colons, convert to upper case
                // and append the result to itself to build the serial number.
                string tempDeviceSN = CrestronEthernetHelper.GetEthernetParameter(CrestronEthernetHelper.ETHERNET_PARAMETER_TO_GET.GET_MAC_ADDRESS, 0);
                _deviceSerialNumber = tempDeviceSN.Replace(":", "").ToUpper();
                _deviceSerialNumber += _deviceSerialNumber;							  
            }
            else
                _deviceSerialNumber = CrestronEnvironment.SystemInfo.SerialNumber;

            // Every instance starts locked; only ActivateLicense changes this.
            _systemUnlocked = false;
        }

        /// <summary>
        /// Formats hours of the day as HH:MM. Adding half a minute before flooring rounds to the
        /// nearest minute: 5.995 h becomes 6.0033 h, giving 06:00. FixHour then wraps values of 24
        /// or more, so 24.2 h prints 00:12.
        /// </summary>
        private string floatToTime24(double time)
        {
            if (time < 0) return InvalidTime; // invalid times
            time = FixHour(time + 0.5 / 60); // add 0.5 minutes to round
            double hours = Math.Floor(time);
            double minutes = Math.Floor((time - hours) * 60);
            return twoDigitsFormat((int)hours) + ":" + twoDigitsFormat((int)minutes);
        }

        /// <summary>
        /// Same rounding as floatToTime24. The suffix is chosen before (h + 11) % 12 + 1 folds the
        /// hour, which maps 0 to 12, 12 to 12 and 13 to 1; the hour is not zero-padded, so 13.5 h
        /// gives 1:30 pm.
        /// </summary>
        private string floatToTime12(double time, bool noSuffix)
        {
            if (time < 0) return InvalidTime; // invalid times
            time = FixHour(time + 0.5 / 60); // add 0.5 minutes to round
            double hours = Math.Floor(time);
            double minutes = Math.Floor((time - hours) * 60);
            string suffix = hours >= 12 ? " pm" : " am";
            hours = (hours + 12 - 1) % 12 + 1;
            return (int)hours + ":" + twoDigitsFormat((int)minutes) + (noSuffix ? "" : suffix);
        }

        private string floatToTime12NS(double time)
        {
            return floatToTime12(time, true);
        }
        /// <summary>
        /// Same rounding, with output HHMMSS and the seconds always 00, e.g. 13.5 h gives 133000;
        /// used for the notification times.
        /// </summary>
        private string floatToTimeOfDay(double time)
        {
            if (time < 0) return InvalidTime; // invalid times
            time = FixHour(time + 0.5 / 60); // add 0.5 minutes to round
            double hours = Math.Floor(time);
            double minutes = Math.Floor((time - hours) * 60);
            return twoDigitsFormat((int)hours) + twoDigitsFormat((int)minutes) + "00";
        }

        /// <summary>
        /// Merges a partial row into the Custom row and switches to Custom. An element of -1 takes
        /// the value from the method active before the call, and any other value replaces it.
        /// Example: on ISNA {15,1,0,0,15}, the row {-1,-1,-1,0,17} yields {15,1,0,0,17}. When
        /// Custom is already active, -1 entries keep the Custom row's own values. Expects at least
        /// five elements.
        /// </summary>
        private void setCustomParams(double[] param)
        {
            for (int i = 0; i < 5; i++)
            {
                if (param[i] == -1)// if the element is not already defined use the 'to' method's elements
                    methodParams[Custom][i] = methodParams[calcMethod][i];
                else
                    methodParams[Custom][i] = param[i];
            }
            // Set after the loop, because the -1 fallbacks read from the previous method's row.
            calcMethod = Custom;
        }

        // misc functions
        private double[] sunPosition(double jd)
        {
            // Low-precision solar coordinates for Julian date jd. D counts days from the 2000
            // January 1 noon epoch; g is the mean anomaly, q the mean longitude, L the ecliptic
            // longitude and e the obliquity, all in degrees. Returns the declination d in degrees
            // and the equation of time in hours, which is the mean longitude in hours minus the
            // right ascension.
            double D = jd - 2451545.0;
            double g = FixAngle(357.529 + 0.98560028 * D);
            double q = FixAngle(280.459 + 0.98564736 * D);
            double L = FixAngle(q + 1.915 * dsin(g) + 0.020 * dsin(2 * g));
            double R = 1.00014 - 0.01671 * dcos(g) - 0.00014 * dcos(2 * g);
            double e = 23.439 - 0.00000036 * D;
            double d = darcsin(dsin(e) * dsin(L));
            // Dividing by 15 turns degrees into hours; darctan2 keeps RA in the right quadrant,
            // and FixHour moves it into 0..24 before the subtraction.
            double RA = darctan2(dcos(e) * dsin(L), dcos(L)) / 15.0;
            double EqT = q / 15.0 - FixHour(RA);
            return new double[] {d, EqT};
        }
        
        // compute equation of time
        private double equationOfTime(double jd)
        {
            return sunPosition(jd)[1];
        }

        // compute declination angle of sun
        private double sunDeclination(double jd)
        {
            return sunPosition(jd)[0];
        }

        // compute mid-day (Dhuhr, Zawal) time
        private double computeMidDay(double theTime)
        {
            // Solar noon in local mean solar hours, 12 minus the equation of time at JDate plus
            // the day fraction theTime; e.g. an EqT of +0.2 h puts noon at 11.8. Longitude and
            // zone are applied later in adjustTimes.
            double T = equationOfTime(JDate + theTime);
            double Z = FixHour(12 - T);
            return Z;
        }

        // compute time for a given angle G
        private double computeTime(double angle, double theTime)
        {
            // Declination and noon are both taken at JDate plus theTime, so each call evaluates
            // the sun position twice.
            double D = sunDeclination(JDate + theTime);
            double Z = computeMidDay(theTime);
            // V is the hour angle, in hours, at which the sun reaches the given angle; the cosine
            // formula yields degrees and 1/15 turns them into hours. Fajr passes 180 minus its
            // depression and sunrise passes 179.167, and -dsin of these equals minus the sine of
            // the depression. When no such hour angle exists, the darccos argument leaves -1..1
            // and Math.Acos returns NaN.
            double V = (1.0 / 15.0) * darccos((-dsin(angle) - dsin(D) * dsin(this.lat)) / (dcos(D) * dcos(this.lat)));
            // Angles above 90 mark morning events and subtract V from noon; all others add it for
            // the afternoon or evening.
            return Z + (angle > 90 ? -V : V);
        }

        // compute asr time
        private double computeAsr(int factor, double theTime) // Shafi`i (factor=1), Hanafi (factor=2)
        {
            double D = sunDeclination(JDate + theTime);
            // The Asr shadow ratio is factor plus the noon shadow tan|lat - D|, and the altitude
            // is the arc cotangent of that ratio. It is negated so that -dsin(G) in computeTime
            // gives the sine of a positive altitude. Example: lat 25, D 5, factor 1 gives 1 + tan
            // 20 ≈ 1.364 and an altitude of about 36.2 degrees.
            double G = -darccot(factor + dtan(Math.Abs(this.lat - D)));
            return computeTime(G, theTime);
        }

        // compute prayer times
        private double[] computeTimes(double[] times)
        {
            // Turns the hour estimates into day fractions, modifying the passed array, so that
            // each event's sun position is taken at its approximate time. The 0.833 degree sunrise
            // and sunset angles put the sun's centre below the horizon. Maghrib is always computed
            // from column 2 as an angle; adjustTimes replaces it when the method stores minutes.
            double[] t = dayPortion(times);
            double Fajr = this.computeTime(180 - methodParams[calcMethod][0], t[0]);
            double Sunrise = this.computeTime(179.167, t[1]);
            double Dhuhr = this.computeMidDay(t[2]);
            // asrJuristic 0 gives shadow factor 1 and 1 gives factor 2, the only values
            // setAsrMethod accepts.
            double Asr = this.computeAsr(1 + asrJuristic, t[3]);
            double Sunset = this.computeTime(0.833, t[4]);
            double Maghrib = this.computeTime(methodParams[calcMethod][2], t[5]);
            double Isha = this.computeTime(methodParams[calcMethod][4], t[6]);
            return new double[] { Fajr, Sunrise, Dhuhr, Asr, Sunset, Maghrib, Isha };
        }

        // adjust times in a prayer time array
        private double[] adjustHighLatTimes(double[] times)
        {
            // Night length in hours from sunset forward to sunrise, wrapped by FixHour: sunset
            // 20.0 and sunrise 4.0 give 8.0.
            double nightTime = GetTimeDifference(times[4], times[1]); // sunset to sunrise

            // Adjust Fajr
            double FajrDiff = this.nightPortion(methodParams[this.calcMethod][0]) * nightTime;
            // Fajr may precede sunrise by at most the night portion. With the one-seventh rule and
            // an 8 h night, the limit is 8/7 ≈ 1.14 h, so a Fajr computed 2 h before a 4.0 sunrise
            // moves to about 2.86.
            if (GetTimeDifference(times[0], times[1]) > FajrDiff)
                times[0] = times[1] - FajrDiff;

            // Adjust Isha
            double IshaAngle = (methodParams[this.calcMethod][3] == 0) ? methodParams[this.calcMethod][4] : 18;
            double IshaDiff = this.nightPortion(IshaAngle) * nightTime;
            // Isha and Maghrib are capped after sunset the same way Fajr is capped before sunrise.
            // The array is changed in place and also returned.
            if (GetTimeDifference(times[4], times[6]) > IshaDiff)
                times[6] = times[4] + IshaDiff;

            // Adjust Maghrib
            double MaghribAngle = (methodParams[this.calcMethod][1] == 0) ? methodParams[this.calcMethod][2] : 4;
            double MaghribDiff = nightPortion(MaghribAngle) * nightTime;
            if (GetTimeDifference(times[4], times[5]) > MaghribDiff)
                times[5] = times[4] + MaghribDiff;
            
            return times;
        }

        // the night portion used for adjusting times in higher latitudes
        private double nightPortion(double angle)
        {
            // Returns the fraction of the night for the active rule; with AngleBased, an 18 degree
            // angle gives 18/60 = 0.3, i.e. 2.4 h of an 8 h night. For None the result is 0, but
            // adjustTimes does not reach this path then.
            double calc = 0;
            if (this.adjustHighLats == AngleBased)
                calc = (angle) / 60.0;
            if (this.adjustHighLats == MidNight)
                calc = 1.0 / 2.0;
            if (this.adjustHighLats == OneSeventh)
                calc = 1.0 / 7.0;
            return calc;
        }

        private double[] dayPortion(double[] times)
        {
            // Divides in place and returns the same array, so the caller's values are overwritten
            // by day fractions.
            for (var i = 0; i < times.Length; i++)
                times[i] /= 24;
            return times;
        }

        /// <summary>
        /// Runs the whole pipeline on the state set by getDatePrayerTimes: fixed hour guesses,
        /// numIterations refinements, offsets and limits, then formatting. It also fills
        /// unformattedPrayTimes as a side effect, so that field is only current after this call.
        /// </summary>
        private string[] computeDayTimes()
        {
            // Initial guesses in hours pick the day fraction for each sun position: 5 for Fajr, 6
            // for sunrise, 12 for Dhuhr, 13 for Asr and 18 for the last three. unformattedTimes is
            // overwritten entry by entry below.
            double[] times = new double[7] { 5, 6, 12, 13, 18, 18, 18 };
            double[] unformattedTimes = new double[7] { 5, 6, 12, 13, 18, 18, 18 };

            // Each pass feeds the previous result back in, so with numIterations of 1 the sun is
            // evaluated once at the guesses.
            for (int i = 1; i <= this.numIterations; i++)
                times = this.computeTimes(times);

            times = adjustTimes(times);
            // Notification times run earlier by each prayer's shift in minutes: a Dhuhr of 12.25 h
            // with a shift of 3 becomes 12.20 h.
            unformattedTimes[0] = times[0] - _notificationTimeShiftFajr / 60.0;
            unformattedTimes[1] = times[1] - _notificationTimeShiftSunrise / 60.0;
            unformattedTimes[2] = times[2] - _notificationTimeShiftDhuhr / 60.0;
            unformattedTimes[3] = times[3] - _notificationTimeShiftAsr / 60.0;
            unformattedTimes[4] = times[4] - _notificationTimeShiftSunset / 60.0;
            unformattedTimes[5] = times[5] - _notificationTimeShiftMaghrib / 60.0;
            unformattedTimes[6] = times[6] - _notificationTimeShiftIsha / 60.0;

            // Any negative value, whether from the shift or from the zone and longitude offsets,
            // is moved up by 24 h, e.g. -0.05 becomes 23.95. A negative value would otherwise
            // format as the invalid marker.
            if (unformattedTimes[0] < 0)
                unformattedTimes[0] = unformattedTimes[0] + 24;
			
            if (unformattedTimes[1] < 0)
                unformattedTimes[1] = unformattedTimes[1] + 24;
			
            if (unformattedTimes[2] < 0)
                unformattedTimes[2] = unformattedTimes[2] + 24;

            if (unformattedTimes[3] < 0)
                unformattedTimes[3] = unformattedTimes[3] + 24;
            
            if (unformattedTimes[4] < 0)
                unformattedTimes[4] = unformattedTimes[4] + 24;
            
            if (unformattedTimes[5] < 0)
                unformattedTimes[5] = unformattedTimes[5] + 24;
			
            if (unformattedTimes[6] < 0)
                unformattedTimes[6] = unformattedTimes[6] + 24;

            // The notification set is always formatted as HHMM00, whatever timeFormat is.
            unformattedPrayTimes = adjustTimesFormat(unformattedTimes, TimeOfDay);

            // Formatted with the user's timeFormat; times is the array adjustTimes returned.
            return adjustTimesFormat(times);
        }

        // some time offsets
        private double[] adjustTimes(double[] times)
        {
            // Converts local mean solar hours to the processor's clock by adding the zone and its
            // fraction and subtracting longitude/15. With zone 4, fraction 0 and longitude 55, the
            // shift is 4 - 3.667 = +0.333 h, so a solar noon of 11.8 becomes 12.13.
            for (var i = 0; i < 7; i++)
            {
                times[i] += timeZone + timeZoneFraction - this.lng / 15.0;
            }
            // Dhuhr delay from setDhuhrMinutes, 0 to 100 minutes.
            times[2] += dhuhrMinutes / 60.0; //Dhuhr
            // Minute-based rows replace the angle results. Maghrib becomes sunset plus the column
            // 2 minutes, then Isha becomes Maghrib plus the column 4 minutes, so the Maghrib step
            // must run first; Makkah's 90 puts Isha 1.5 h after Maghrib.
            if (methodParams[calcMethod][1] == 1) // Maghrib
                times[5] = times[4] + methodParams[calcMethod][2] / 60.0;
            if (methodParams[calcMethod][3] == 1) // Isha
                times[6] = times[5] + methodParams[calcMethod][4] / 60.0;

            // The limits run after the minute rules and zone offsets, so the caps apply to clock
            // times.
            if (adjustHighLats != None)
            {
                times = adjustHighLatTimes(times);
            }

            // Added last, after the high-latitude limits, so an adjustment can move a time beyond
            // its cap.
            times[0] += (_adjustmentMinutesFajr / 3600.0);
            times[1] += (_adjustmentMinutesSunrise / 3600.0);
            times[2] += (_adjustmentMinutesDhuhr / 3600.0);
            times[3] += (_adjustmentMinutesAsr / 3600.0);
            times[4] += (_adjustmentMinutesSunset / 3600.0);
            times[5] += (_adjustmentMinutesMaghrib / 3600.0);
            times[6] += (_adjustmentMinutesIsha / 3600.0);
            
            return times;
        }

        // convert times to given time format
        private string[] adjustTimesFormat(double[] times)
        {
            // Floating returns every element as the default double text; the other formats walk
            // exactly seven elements, so the array must hold at least seven.
            string[] result = new string[times.Length];

            if (timeFormat == Floating)
            {
                for (int i = 0; i < times.Length; i++)
                {
                    result[i] = times[i] + "";
                }
                return result;
            }

            for (int i = 0; i < 7; i++)
            {
                if (timeFormat == Time12)
                    result[i] = floatToTime12(times[i], false);
                else if (timeFormat == Time12NS)
                    result[i] = floatToTime12NS(times[i]);
                else if (timeFormat == TimeOfDay)
                    result[i] = floatToTimeOfDay(times[i]);
                else
                    result[i] = floatToTime24(times[i]);
            }

            return result;
        }


        /// <summary>
        /// Same as the overload above, but with an explicit format instead of timeFormat;
        /// computeDayTimes uses it for the TimeOfDay notification set.
        /// </summary>
        private string[] adjustTimesFormat(double[] times, int format)
        {
            string[] result = new string[times.Length]; 
            
            if (format == Floating)
            {
                for (int i = 0; i < times.Length; i++)
                {
                    result[i] = times[i] + "";
                }
                return result;
            }
            
            for (int i = 0; i < 7; i++)
            {
                if (format == Time12)
                    result[i] = floatToTime12(times[i], false);
                else if (format == Time12NS)
                    result[i] = floatToTime12NS(times[i]);
                else if (format == TimeOfDay)
                    result[i] = floatToTimeOfDay(times[i]);
                else
                    result[i] = floatToTime24(times[i]);
            }
            
            return result;
        }

        // The day light saving
        public bool UseDayLightaving(int year, int month, int day)
        {
            // Reads the processor's current daylight-saving flag; the year, month and day
            // arguments do not change the result.
            bool ds = CrestronEnvironment.GetTimeZone().InDayLightSavings;
            return ds;
        }

        // Time Calc
        private double GetTimeDifference(double c1,double c2)
        {
            // Forward distance from c1 to c2 in hours, wrapped to 0..24: from 20 to 4 is 8, and
            // from 4 to 20 is 16.
            var diff = FixHour(c2 - c1);
            return diff;
        }


        /// <summary>
        /// Pads values below 10 with a leading zero, e.g. 7 becomes 07; callers pass hours 0..23
        /// and minutes 0..59.
        /// </summary>
        private string twoDigitsFormat(int num)
        {
            string result;
            if (num >= 10)
                result = num + "";
            else
                result = "0" + num;
            return result;
        }

        // Trigonometric functions helper functions

        private double JulianDate(int year, int month, int day)
        {
            // Julian date at 0h UT of a Gregorian date. January and February count as months 13
            // and 14 of the previous year so the leap day falls at the end; b is the Gregorian
            // correction. Example 2000-01-01: year 1999, month 13, a 19, b -13, giving 2452653 +
            // 428 + 1 - 13 - 1524.5 = 2451544.5.
            if (month <= 2)
            {
                year -= 1;
                month += 12;
            }
            double a = (double)Math.Floor((double)year / 100.0);
            double b = 2 - a + (double)Math.Floor((double)a / 4);

            double jd = Math.Floor(365.25 * (year + 4716)) + Math.Floor(30.6001 * (month + 1)) + (double)day + b - 1524.5;
            return jd;
        }

        /// <summary>
        /// Degree-based wrappers around Math, so every angle in this class stays in degrees; the
        /// inverse functions below return degrees.
        /// </summary>
        private double dsin(double d)
        {
            return Math.Sin(DegreeToRadian(d));
        }

        private double dcos(double d)
        {
            return Math.Cos(DegreeToRadian(d));
        }

        private double dtan(double d)
        {
            return Math.Tan(DegreeToRadian(d));
        }

        private double darcsin(double x)
        {
            return RadianToDegree(Math.Asin(x));
        }

        private double darccos(double x)
        {
            return RadianToDegree(Math.Acos(x));
        }

        private double darctan(double x)
        {
            return RadianToDegree(Math.Atan(x));
        }

        private double darctan2(double y, double x)
        {
            return RadianToDegree(Math.Atan2(y, x));
        }

        /// <summary>
        /// Arc cotangent as arctan(1/x); for positive x the result lies between 0 and 90 degrees.
        /// </summary>
        private double darccot(double x) 
        {
            return RadianToDegree(Math.Atan(1 / x));
        }

        private double RadianToDegree(double radian)
        {
            return radian * 180.0 / Math.PI;
        }

        private double DegreeToRadian(double degree)
        {
            return degree * Math.PI / 180.0;
        }

        private double FixAngle(double angel)
        {
            // Wraps any angle into 0..360: -30 minus 360 * floor(-0.083) = -30 + 360 = 330, and
            // 725 gives 5. The second line catches a negative left by rounding.
            angel -= 360 * (Math.Floor(angel / 360.0));
            angel = angel < 0 ? angel + 360 : angel;
            return angel;
        }

        private double FixHour(double hour)
        {
            // Same wrap into 0..24 hours: -0.5 becomes 23.5 and 25.25 becomes 1.25.
            hour -= 24 * (Math.Floor(hour / 24.0));
            hour = hour < 0 ? hour + 24 : hour;
            return hour;
        }

        
        /// <summary>
        /// Loads settings from a file of key,value lines into this instance. Keys are matched
        /// exactly and unknown keys are skipped. Custom angle lines are only collected during the
        /// loop and applied after it if calc_method selected Custom. If the file is missing,
        /// defaults are applied and written to the same path.
        /// </summary>
        private void ReadFile(string filePath)
        {
            string buf;
            int ln;

            double  fajrAngle;
            int maghribAngle_type;
            double  maghribAngle;
            int ishaAngle_type;
            double  ishaAngle;
            
            // Custom values absent from the file stay 0 and are applied as 0, not as -1, so they
            // do not fall back to the previous row.
            fajrAngle = 0;
            maghribAngle_type = 0;
            maghribAngle = 0;
            ishaAngle_type = 0;
            ishaAngle = 0;

            buf = "";
            string path;
            // Mode 1 prefixes the application directory, or the root directory on the server
            // platform; mode 0 uses filePath as given. WriteFile resolves paths the same way.
            if (_dataFilePathType == 1)
            {
                if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                    path = Directory.GetApplicationRootDirectory() + filePath;
                else
                    path = Directory.GetApplicationDirectory() + filePath;
            }
            else
                path = filePath;

            bool isFileExist = File.Exists(path);
            CrestronConsole.PrintLine("##### SIMPL# LOG: File (" + path + ") Exist: " + isFileExist);
            if (isFileExist)
            {
                StreamReader DataFile = null;
                try
                {
                    DataFile = new StreamReader(path, Encoding.Default);
                    ln = 0;
                    while (!DataFile.EndOfStream)
                    {
                        buf = DataFile.ReadLine();
                        // A line without a comma leaves one element, so reading splitString[1]
                        // throws; conversion errors throw the same way. The catch below then ends
                        // reading, so later lines and the custom row are not applied.
                        string[] splitString = buf.Split(',');

                        // The setters ignore out-of-range values, so such a line leaves the
                        // current setting; Convert.ToUInt16 throws on negative numbers or text.
                        if (splitString[0] == "latitude")
                            _latitudeString = splitString[1];
                        else if (splitString[0] == "longitude")
                            _longitudeString = splitString[1];
                        else if (splitString[0] == "calc_method")
                            setCalcMethod(Convert.ToUInt16(splitString[1]));
                        else if (splitString[0] == "juristic_method")
                            setAsrMethod(Convert.ToUInt16(splitString[1]));
                        else if (splitString[0] == "high_lat_method")
                            setHighLatsMethod(Convert.ToUInt16(splitString[1]));
                        else if (splitString[0] == "time_format")
                            setTimeFormat(Convert.ToUInt16(splitString[1]));
                        else if (splitString[0] == "min_adj_fajr")
                            setAdjustmentMinutesFajr(Convert.ToInt16(splitString[1]));
                        else if (splitString[0] == "min_adj_sunrise")
                            setAdjustmentMinutesSunrise(Convert.ToInt16(splitString[1]));
                        else if (splitString[0] == "min_adj_dhuhr")
                            setAdjustmentMinutesDhuhr(Convert.ToInt16(splitString[1]));
                        else if (splitString[0] == "min_adj_asr")
                            setAdjustmentMinutesAsr(Convert.ToInt16(splitString[1]));
                        else if (splitString[0] == "min_adj_sunset")
                            setAdjustmentMinutesSunset(Convert.ToInt16(splitString[1]));
                        else if (splitString[0] == "min_adj_maghrib")
                            setAdjustmentMinutesMaghrib(Convert.ToInt16(splitString[1]));
                        else if (splitString[0] == "min_adj_isha")
                            setAdjustmentMinutesIsha(Convert.ToInt16(splitString[1]));
                        else if (splitString[0] == "notif_shift_fajr")
                            setNotificationTimeShiftFajr(Convert.ToInt16(splitString[1]));
                        else if (splitString[0] == "notif_shift_sunrise")
                            setNotificationTimeShiftSunrise(Convert.ToInt16(splitString[1]));
                        else if (splitString[0] == "notif_shift_dhuhr")
                            setNotificationTimeShiftDhuhr(Convert.ToInt16(splitString[1]));
                        else if (splitString[0] == "notif_shift_asr")
                            setNotificationTimeShiftAsr(Convert.ToInt16(splitString[1]));
                        else if (splitString[0] == "notif_shift_sunset")
                            setNotificationTimeShiftSunset(Convert.ToInt16(splitString[1]));
                        else if (splitString[0] == "notif_shift_maghrib")
                            setNotificationTimeShiftMaghrib(Convert.ToInt16(splitString[1]));
                        else if (splitString[0] == "notif_shift_isha")
                            setNotificationTimeShiftIsha(Convert.ToInt16(splitString[1]));                        
                        else if (splitString[0] == "custom_fajr_angle")
                        {
                            // Angles outside 0..100 become -1, which setCustomParams replaces with
                            // the current Custom value.
                            fajrAngle = Convert.ToDouble(splitString[1]);
                            if (fajrAngle < 0 || fajrAngle > 100)
                                fajrAngle = -1;
                        }
                        else if (splitString[0] == "custom_dhuhr_minutes")
                        {
                            // Dhuhr minutes are applied at once through the setter, whatever the
                            // method.
                            setDhuhrMinutes(Convert.ToInt16(splitString[1]));
                        }
                        else if (splitString[0] == "custom_maghrib_angle")
                        {
                            // The angle and minutes keys share one pair of variables, so when both
                            // appear the later line wins; an out-of-range value sets both type and
                            // value to -1.
                            maghribAngle_type = 0;
                            maghribAngle = Convert.ToDouble(splitString[1]);
                            if ( maghribAngle < 0 || maghribAngle > 100 )
                            {
                                maghribAngle_type = -1;
                                maghribAngle = -1;
                            }
                        }
                        else if (splitString[0] == "custom_maghrib_minutes")
                        {
                            maghribAngle_type = 1;
                            maghribAngle = Convert.ToDouble(splitString[1]);
                            if (maghribAngle < 0 || maghribAngle > 100)
                            {
                                maghribAngle_type = -1;
                                maghribAngle = -1;
                            }
                        }
                        else if (splitString[0] == "custom_isha_angle")
                        {
                            ishaAngle_type = 0;
                            ishaAngle = Convert.ToDouble(splitString[1]);
                            if (ishaAngle < 0 || ishaAngle > 100)
                            {
                                ishaAngle_type = -1;
                                ishaAngle = -1;
                            }
                        }
                        else if (splitString[0] == "custom_isha_minutes")
                        {
                            ishaAngle_type = 1;
                            ishaAngle = Convert.ToDouble(splitString[1]);
                            if (ishaAngle < 0 || ishaAngle > 100)
                            {
                                ishaAngle_type = -1;
                                ishaAngle = -1;
                            }
                        }

                        ln++;
                    }
                    DataFile.Close();
                    // Applied only after the whole file is read, so calc_method may appear after
                    // the custom lines.
                    if (calcMethod == Custom)
                    {
                        setCustomParams(new double[] { fajrAngle, maghribAngle_type, maghribAngle, ishaAngle_type, ishaAngle });
                    }
                }
                catch (Exception e)
                {
                    // Everything assigned before the failing line stays in effect; the reader is
                    // closed here because it is not wrapped in a using block.
                    ErrorLog.Error("##### PrayTimesEngine LOG: Error Reading Data from File: ", e.Message);
                    if (DataFile != null)
                        DataFile.Close();
                }
            }
            else
            {// the file not exists. create a new one with default values
                // The defaults select method 0 (Custom) with the same values as the constructor's
                // Custom row, no high-latitude rule and the 24-hour format, then create the file.
                _latitudeString = "0.0";
                _longitudeString = "0.0";
                setCalcMethod(0);
                setAsrMethod(0);
                setHighLatsMethod(0);
                setTimeFormat(0);
                setAdjustmentMinutesFajr(0);
                setAdjustmentMinutesSunrise(0);
                setAdjustmentMinutesDhuhr(0);
                setAdjustmentMinutesAsr(0);
                setAdjustmentMinutesSunset(0);
                setAdjustmentMinutesMaghrib(0);
                setAdjustmentMinutesIsha(0);
                setNotificationTimeShiftFajr(0);
                setNotificationTimeShiftSunrise(0);
                setNotificationTimeShiftDhuhr(0);
                setNotificationTimeShiftAsr(0);
                setNotificationTimeShiftSunset(0);
                setNotificationTimeShiftMaghrib(0);
                setNotificationTimeShiftIsha(0);
                fajrAngle = 18;
                dhuhrMinutes = 0;
                maghribAngle_type = 1;
                maghribAngle = Convert.ToDouble(0);
                ishaAngle_type = 0;
                ishaAngle = Convert.ToDouble(17);
                if (calcMethod == Custom)
                {
                    setCustomParams(new double[] { fajrAngle, maghribAngle_type, maghribAngle, ishaAngle_type, ishaAngle });
                }
                // Passes the unresolved filePath, since WriteFile prefixes the directory itself.
                savePrayTimesParametersToFile(filePath);
            }
        }

        /// <summary>
        /// Writes every setting in the key,value format that ReadFile parses, replacing the file's
        /// contents. Custom angle lines are written only while Custom is active. They use the angle
        /// or minutes key according to the stored type, so a later read restores the same row.
        /// </summary>
        private void WriteFile(string filePath)
        {
            string path;
	
            if (_dataFilePathType == 1)
            {
                if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                    path = Directory.GetApplicationRootDirectory() + filePath;
                else
                    path = Directory.GetApplicationDirectory() + filePath;
            }
            else
                path = filePath;
            
            StreamWriter DataFile = null;
            try
            {
                // false opens the file for overwrite rather than append.
                DataFile = new StreamWriter(path, false, Encoding.Default);
                DataFile.WriteLine("latitude," + _latitudeString);
                DataFile.WriteLine("longitude," + _longitudeString);
                DataFile.WriteLine("calc_method," + getCalcMethod());
                DataFile.WriteLine("juristic_method," + getAsrMethod());
                DataFile.WriteLine("high_lat_method," + getHighLatsMethod());
                DataFile.WriteLine("time_format," + getTimeFormat());
                DataFile.WriteLine("min_adj_fajr," + getAdjustmentMinutesFajr());
                DataFile.WriteLine("min_adj_sunrise," + getAdjustmentMinutesSunrise());
                DataFile.WriteLine("min_adj_dhuhr," + getAdjustmentMinutesDhuhr());
                DataFile.WriteLine("min_adj_asr," + getAdjustmentMinutesAsr());
                DataFile.WriteLine("min_adj_sunset," + getAdjustmentMinutesSunset());
                DataFile.WriteLine("min_adj_maghrib," + getAdjustmentMinutesMaghrib());
                DataFile.WriteLine("min_adj_isha," + getAdjustmentMinutesIsha());
                DataFile.WriteLine("notif_shift_fajr," + _notificationTimeShiftFajr);
                DataFile.WriteLine("notif_shift_sunrise," + _notificationTimeShiftSunrise);
                DataFile.WriteLine("notif_shift_dhuhr," + _notificationTimeShiftDhuhr);
                DataFile.WriteLine("notif_shift_asr," + _notificationTimeShiftAsr);
                DataFile.WriteLine("notif_shift_sunset," + _notificationTimeShiftSunset);
                DataFile.WriteLine("notif_shift_maghrib," + _notificationTimeShiftMaghrib);
                DataFile.WriteLine("notif_shift_isha," + _notificationTimeShiftIsha);
                if (getCalcMethod() == Custom)
                {
                    // Values are written as plain degrees or minutes, not the tenths the setters
                    // take; ReadFile expects the plain value.
                    DataFile.WriteLine("custom_fajr_angle," + methodParams[calcMethod][0]);
                    DataFile.WriteLine("custom_dhuhr_minutes," + getDhuhrMinutes());
                    if (getMaghribParameterType() == 0)
                        DataFile.WriteLine("custom_maghrib_angle," + methodParams[calcMethod][2]);
                    else
                        DataFile.WriteLine("custom_maghrib_minutes," + methodParams[calcMethod][2]);

                    if (getIshaParameterType() == 0)
                        DataFile.WriteLine("custom_isha_angle," + methodParams[calcMethod][4]);
                    else
                        DataFile.WriteLine("custom_isha_minutes," + methodParams[calcMethod][4]);
                }
                DataFile.Close();
            }
            catch (Exception e)
            {
                if (DataFile != null)
                    DataFile.Close();
                ErrorLog.Error("##### PrayTimesEngine LOG: Error Writting Data to File: ", e.Message);
            }

        }

        public String getLatitude()
        {
            return _latitudeString;
        }

        public String getLongitude()
        {
            return _longitudeString;
        }

        /// <summary>
        /// Out-of-range IDs are ignored without error and the previous method stays active.
        /// Switching away from Custom keeps the Custom row for a later return.
        /// </summary>
        public void setCalcMethod(int methodID)
        {
            if (methodID < 0 || methodID > CalculationMethodCount-1)
                return;
            
            calcMethod = methodID;
        }

        public int getCalcMethod()
        {
            return calcMethod;
        }

        /// <summary>
        /// 0 selects shadow factor 1 and 1 selects factor 2 in computeAsr; other values are
        /// ignored.
        /// </summary>
        public void setAsrMethod(int methodID)
        {
            if (methodID < 0 || methodID > 1)
                return;
            
            asrJuristic = methodID;
        }

        public int getAsrMethod()
        {
            return asrJuristic;
        }

        /// <summary>
        /// Takes tenths of a degree, 0 to 1000, so 185 sets 18.5. It always switches to Custom and
        /// copies the other four columns from the method active before the call.
        /// </summary>
        public void setFajrAngle(int angle)
        {
            if (angle < 0 || angle > 1000)
                return;
            
            double fa = angle / 10.0;
            setCustomParams(new double[] { fa,-1,-1,-1,-1 });
        }

        /// <summary>
        /// Returns the active method's Fajr angle in tenths, truncated: 19.5 gives 195.
        /// </summary>
        public int getFajrAngle()
        {
            int fj = (int)(methodParams[calcMethod][0] * 10);
            return fj;
        }

        /// <summary>
        /// Minutes added to Dhuhr in adjustTimes for any method; values outside 0..100 are ignored.
        /// </summary>
        public void setDhuhrMinutes(int minutes)
        {
            if (minutes < 0 || minutes > 100)
                return;
            
            dhuhrMinutes = minutes;
        }

        public int getDhuhrMinutes()
        {
            return dhuhrMinutes;
        }

        /// <summary>
        /// Sets Maghrib as a depression angle in tenths of a degree (45 is 4.5) and switches to
        /// Custom.
        /// </summary>
        public void setMaghribAngle(int angle)
        {
            if (angle < 0 || angle > 1000)
                return;
            
            double ang = angle / 10.0;
            setCustomParams(new double[] { -1,0,ang,-1,-1 });
        }

        /// <summary>
        /// Sets Maghrib as minutes after sunset, in tenths (30 is 3.0 minutes), and switches to
        /// Custom.
        /// </summary>
        public void setMaghribMinutes(int minutes)
        {
            if (minutes < 0 || minutes > 1000)
                return;
                    
            double min = minutes / 10.0;
            setCustomParams(new double[] { -1,1,min,-1,-1 });
        }

        /// <summary>
        /// 0 means angle and 1 means minutes, read from the active method's row.
        /// </summary>
        public int getMaghribParameterType()
        {
            int type = (int)methodParams[calcMethod][1];
            return type;
        }

        /// <summary>
        /// Returns the Maghrib value in tenths, whether it is an angle or minutes;
        /// getMaghribParameterType tells which.
        /// </summary>
        public int getMaghribParameterValue()
        {
            int type = (int)methodParams[calcMethod][1];
            int value = (int)(methodParams[calcMethod][2] * 10);
            return value;
        }

        /// <summary>
        /// Sets Isha as a depression angle in tenths of a degree and switches to Custom.
        /// </summary>
        public void setIshaAngle(int angle)
        {
            if (angle < 0 || angle > 1000)
                return;
                    
            double ang = angle / 10.0;
            setCustomParams(new double[] { -1,-1,-1,0,ang });
        }

        /// <summary>
        /// Sets Isha as minutes after Maghrib, in tenths (900 is 90 minutes), and switches to
        /// Custom.
        /// </summary>
        public void setIshaMinutes(int minutes)
        {
            if (minutes < 0 || minutes > 1000)
                return;
                    
            double min = minutes / 10.0;
            setCustomParams(new double[] { -1,-1,-1,1,min });
        }

        public int getIshaParameterType()
        {
            int type = (int)methodParams[calcMethod][3];
            return type;
        }

        /// <summary>
        /// Isha value in tenths, so 90 minutes returns 900; getIshaParameterType tells whether it
        /// is an angle.
        /// </summary>
        public int getIshaParameterValue()
        {
            int type = (int)methodParams[calcMethod][3];
            int value = (int)(methodParams[calcMethod][4] * 10);
            return value;
        }

        /// <summary>
        /// 0 is None, 1 midnight, 2 one-seventh and 3 angle-based; other values are ignored.
        /// </summary>
        public void setHighLatsMethod(int methodID)
        {
            if (methodID < 0 || methodID > 3)
                return;
            
            adjustHighLats = methodID;
        }
        public int getHighLatsMethod()
        {
            return adjustHighLats;
        }

        /// <summary>
        /// Accepts 0 (24-hour), 1 (12-hour with am/pm) and 2 (12-hour without suffix). The
        /// parameter shadows the field, so the assignment uses this.timeFormat.
        /// </summary>
        public void setTimeFormat(int timeFormat)
        {
            if (timeFormat < 0 || timeFormat > 2)
                return;
                   
            this.timeFormat = timeFormat;
        }

        public int getTimeFormat()
        {
            return timeFormat;
        }

        /// <summary>
        /// Per-prayer adjustment in the range -600..600, added in adjustTimes after the
        /// high-latitude limits; other values are ignored. The other six adjustment setters keep
        /// the same range.
        /// </summary>
        public void setAdjustmentMinutesFajr(int value)
        {
            if (value < -600 || value > 600)
                return;
            _adjustmentMinutesFajr = value;
        }

        public int getAdjustmentMinutesFajr()
        {
            return _adjustmentMinutesFajr;
        }

        public void setAdjustmentMinutesSunrise(int value)
        {
            if (value < -600 || value > 600)
                return;
            _adjustmentMinutesSunrise = value;
        }

        public int getAdjustmentMinutesSunrise()
        {
            return _adjustmentMinutesSunrise;
        }

        public void setAdjustmentMinutesDhuhr(int value)
        {
            if (value < -600 || value > 600)
                return;
            _adjustmentMinutesDhuhr = value;
        }

        public int getAdjustmentMinutesDhuhr()
        {
            return _adjustmentMinutesDhuhr;
        }

        public void setAdjustmentMinutesAsr(int value)
        {
            if (value < -600 || value > 600)
                return;
            _adjustmentMinutesAsr = value;
        }

        public int getAdjustmentMinutesAsr()
        {
            return _adjustmentMinutesAsr;
        }

        public void setAdjustmentMinutesSunset(int value)
        {
            if (value < -600 || value > 600)
                return;
            _adjustmentMinutesSunset = value;
        }

        public int getAdjustmentMinutesSunset()
        {
            return _adjustmentMinutesSunset;
        }

        public void setAdjustmentMinutesMaghrib(int value)
        {
            if (value < -600 || value > 600)
                return;
            _adjustmentMinutesMaghrib = value;
        }

        public int getAdjustmentMinutesMaghrib()
        {
            return _adjustmentMinutesMaghrib;
        }

        public void setAdjustmentMinutesIsha(int value)
        {
            if (value < -600 || value > 600)
                return;
            _adjustmentMinutesIsha = value;
        }

        public int getAdjustmentMinutesIsha()
        {
            return _adjustmentMinutesIsha;
        }

        /// <summary>
        /// Notification lead in minutes, 0 to 5, subtracted only from the HHMM00 set; the displayed
        /// times are unaffected. The other six shift setters keep the same range.
        /// </summary>
        public void setNotificationTimeShiftFajr(int value)
        {
            if (value < 0 || value > 5)
                return;
            _notificationTimeShiftFajr = value;
        }

        public int getNotificationTimeShiftFajr()
        {
            return _notificationTimeShiftFajr;
        }

        public void setNotificationTimeShiftSunrise(int value)
        {
            if (value < 0 || value > 5)
                return;
            _notificationTimeShiftSunrise = value;
        }

        public int getNotificationTimeShiftSunrise()
        {
            return _notificationTimeShiftSunrise;
        }

        public void setNotificationTimeShiftDhuhr(int value)
        {
            if (value < 0 || value > 5)
                return;
            _notificationTimeShiftDhuhr = value;
        }

        public int getNotificationTimeShiftDhuhr()
        {
            return _notificationTimeShiftDhuhr;
        }

        public void setNotificationTimeShiftAsr(int value)
        {
            if (value < 0 || value > 5)
                return;
            _notificationTimeShiftAsr = value;
        }

        public int getNotificationTimeShiftAsr()
        {
            return _notificationTimeShiftAsr;
        }

        public void setNotificationTimeShiftSunset(int value)
        {
            if (value < 0 || value > 5)
                return;
            _notificationTimeShiftSunset = value;
        }

        public int getNotificationTimeShiftSunset()
        {
            return _notificationTimeShiftSunset;
        }

        public void setNotificationTimeShiftMaghrib(int value)
        {
            if (value < 0 || value > 5)
                return;
            _notificationTimeShiftMaghrib = value;
        }

        public int getNotificationTimeShiftMaghrib()
        {
            return _notificationTimeShiftMaghrib;
        }

        public void setNotificationTimeShiftIsha(int value)
        {
            if (value < 0 || value > 5)
                return;
            _notificationTimeShiftIsha = value;
        }

        public int getNotificationTimeShiftIsha()
        {
            return _notificationTimeShiftIsha;
        }
		
        // return prayer times for a given date and location
        public void getPrayerTimesForLocation(string latitudeString, string longitudeString)
        {
            // Uses today's date on the processor and its zone; the coordinates passed here are
            // used for this call only and do not replace the stored strings.
            DateTime Time = DateTime.Now;
            int year = Time.Year, month = Time.Month, day = Time.Day;

            // Whole hours are passed as the zone, and any remaining minutes are carried in
            // timeZoneFraction for the duration of the calculation.
            int time_zone = CrestronEnvironment.GetTimeZone().NumericOffset / 60;
            // Example: an offset of 330 minutes gives zone 5 and fraction 0.5; -210 gives -3 and
            // -0.5, because both / and % truncate toward zero in C#.
            timeZoneFraction = (CrestronEnvironment.GetTimeZone().NumericOffset % 60) / 60.0;

            try
            {
                getDatePrayerTimes(year, month, day, latitudeString, longitudeString, time_zone);
            }
            finally
            {
                // Reset in finally, even after an exception, so a later direct call to
                // getDatePrayerTimes uses only its whole-hour argument.
                timeZoneFraction = 0;
            }
        }

        /// <summary>
        /// Same as getPrayerTimesForLocation, but uses the coordinates loaded by
        /// readPrayTimesParametersFromFile or by its defaults.
        /// </summary>
        public void getPrayerTimes()
        {
            DateTime Time = DateTime.Now;

            int year = Time.Year, month = Time.Month, day = Time.Day;

            int time_zone = CrestronEnvironment.GetTimeZone().NumericOffset / 60;
            timeZoneFraction = (CrestronEnvironment.GetTimeZone().NumericOffset % 60) / 60.0;

            try
            {
                getDatePrayerTimes(year, month, day, _latitudeString, _longitudeString, time_zone);
            }
            finally
            {
                timeZoneFraction = 0;
            }
        }

        
        // return prayer times for a given date
        public void getDatePrayerTimes(int year, int month, int day, string latitudeString, string longitudeString, int timeZone)
        {

            double latitude = Convert.ToDouble(latitudeString);
            double longitude = Convert.ToDouble(longitudeString);
            lat = latitude;
            lng = longitude;
            this.timeZone = timeZone;
            // Julian date of 0h UT minus longitude/360 days. At longitude 90 it moves back 0.25
            // day, so adding a day fraction of 0.5 lands near local noon rather than noon at
            // Greenwich.
            this.JDate = this.JulianDate(year, month, day) - longitude / ((double)360);

            timeZoneString = Convert.ToString(timeZone);
            JDateString = Convert.ToString(JulianDate(year, month, day));
                    
            // Fills prayTimes and, as a side effect, unformattedPrayTimes.
            prayTimes = this.computeDayTimes();

            // While locked, the first locked call records JDate in trialStartDate, and each call
            // stores the days elapsed since then in activeTrialDays.
            if (!_systemUnlocked)
            {
                double systemDate = JDate;
                if (trialStartDate == 0)
                    trialStartDate = systemDate;
                activeTrialDays = systemDate - trialStartDate;

                _fajrTime = prayTimes[0];
                _sunriseTime = prayTimes[1];
                _dhuhrTime = prayTimes[2];
                // Only Fajr, sunrise and Dhuhr are published while locked; the other four
                // properties hold two dashes in both sets.
                _asrTime = "--";
                _sunsetTime = "--";
                _maghribTime = "--";
                _ishaTime = "--";

                _fajrTimeUnformatted = unformattedPrayTimes[0];
                _sunriseTimeUnformatted = unformattedPrayTimes[1];
                _dhuhrTimeUnformatted = unformattedPrayTimes[2];
                _asrTimeUnformatted = "--";
                _sunsetTimeUnformatted = "--";
                _maghribTimeUnformatted = "--";
                _ishaTimeUnformatted = "--";
            }
            else
            {
                // Unlocked, all seven results are copied in the order of timeNames.
                _fajrTime = prayTimes[0];
                _sunriseTime = prayTimes[1];
                _dhuhrTime = prayTimes[2];
                _asrTime = prayTimes[3];
                _sunsetTime = prayTimes[4];
                _maghribTime = prayTimes[5];
                _ishaTime = prayTimes[6];

                _fajrTimeUnformatted = unformattedPrayTimes[0];
                _sunriseTimeUnformatted = unformattedPrayTimes[1];
                _dhuhrTimeUnformatted = unformattedPrayTimes[2];
                _asrTimeUnformatted = unformattedPrayTimes[3];
                _sunsetTimeUnformatted = unformattedPrayTimes[4];
                _maghribTimeUnformatted = unformattedPrayTimes[5];
                _ishaTimeUnformatted = unformattedPrayTimes[6];
            }
        }

        /// <summary>
        /// See ReadFile for the file format and for the defaults written when the file is missing.
        /// </summary>
        public void readPrayTimesParametersFromFile(string parametersDataFilePath)
        {
            ReadFile(parametersDataFilePath);
        }

        /// <summary>
        /// The path is resolved according to dataFilePathType inside WriteFile.
        /// </summary>
        public void savePrayTimesParametersToFile(string parametersDataFilePath)
        {
            WriteFile(parametersDataFilePath);
        }
        
        /// <summary>
        /// Returns 1 when the activation check passes and 0 otherwise, and stores the outcome for
        /// getDatePrayerTimes. licenseKey is either the key itself or, if it contains any character
        /// other than a letter or digit, the path of an XML file. That file holds a License element
        /// with LicenseKey and ActivationKey children.
        /// </summary>
        public int ActivateLicense(string licenseKey, string activationKey)
        {
            string _lkey = "";
            string _akey = "";
            // An empty licenseKey also matches, so it is taken as a key and reported missing
            // below.
            bool pattern = Regex.IsMatch(licenseKey, @"^[a-zA-Z0-9]*$");
            if (pattern)
            {
                _lkey = licenseKey;
                _akey = activationKey;
            }
            else
            {
                string licenseFilePath = licenseKey;
                string path;
                // On the server platform the path is prefixed with the application root directory;
                // elsewhere it is used as given, independent of dataFilePathType.
                if (CrestronEnvironment.DevicePlatform == eDevicePlatform.Server)
                    path = Directory.GetApplicationRootDirectory() + licenseFilePath;
                else
                    path = licenseFilePath;
                
                bool isFileExist = File.Exists(path);
                if (isFileExist)
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(path);
                        string selector = "License";
                        // Selects License as the document's root element; only the first match is
                        // read, and a missing child leaves that key empty.
                        XmlNodeList licenseNodes = doc.SelectNodes(selector);
                        if (licenseNodes.Count > 0)
                        {
                            XmlNode licenseNode = licenseNodes[0];
                            XmlNode licenseK = licenseNode.SelectSingleNode("LicenseKey");
                            XmlNode activationK = licenseNode.SelectSingleNode("ActivationKey");

                            _lkey = licenseK != null ? licenseK.InnerText : "";
                            _akey = activationK != null ? activationK.InnerText : "";
                        }
                        else
                        {
                            ErrorLog.Error("##### PrayTimesEngine LOG: Error reading License data from file");
                        }
                    }
                    catch (Exception e)
                    {
                        // After any failure in this branch both keys stay empty, and the check
                        // below locks the engine.
                        ErrorLog.Error("##### PrayTimesEngine LOG: Error Reading Data from License File: ", e.Message);
                    }
                }
                else
                {
                    ErrorLog.Error("##### PrayTimesEngine LOG: License File @ path " + path + " is not found");
                }
            }

            // Any empty input locks the engine and logs one notice for each missing value.
            if (_deviceSerialNumber.Length == 0 || _lkey.Length == 0 || _akey.Length == 0)
            {
                _systemUnlocked = false;

                if (_deviceSerialNumber.Length == 0)
                    ErrorLog.Notice("##### PrayTimesEngine LOG: Unable to read device serial number");
                if (_lkey.Length == 0)
                    ErrorLog.Notice("##### PrayTimesEngine LOG: License Key is missing");
                if (_akey.Length == 0)
                    ErrorLog.Notice("##### PrayTimesEngine LOG: Activation Key is missing");
            }
            else
            {
                // A key without the tag skips verification and leaves _systemUnlocked at its
                // previous value; otherwise LicenseManager decides from the serial number and both
                // keys.
                if (_lkey.StartsWith(licenseKeyTag))
                {
                    _systemUnlocked = licenseManager.verifyActivationKey(_deviceSerialNumber, _lkey, _akey);
                    CrestronConsole.PrintLine("##### Device Serial Number: " + _deviceSerialNumber);
                }
            }

            if (_systemUnlocked)
                return 1;
            else
                return 0;
        }
    }
}
