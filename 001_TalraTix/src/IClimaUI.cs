/*
 * Declares the climate control contract. IClimaUI exposes the space system mode and fan mode,
 * setpoint, min/max setpoint, regulation temperature and humidity, demand and display unit
 * signals, and TempUp/TempDn Action<bool> delegates, and BindRemote takes a SigIO. IClimaDev adds
 * binding of a setpoint feedback signal to a nullable space system mode.
 */
using System;

namespace TalraTix
{
    public interface IClimaUI
    {
        void BindRemote(SigIO io);
        Sig2AFB SpaceSystemModeF { get; }
        ClimaUI_.SpaceSystemMode_e SpaceSystemMode { get; set; }
        void SetSpaceSystemMode(ClimaUI_.SpaceSystemMode_e md);
        Sig2AFB FanModeF { get; }
        ClimaUI_.FanMode_e FanMode { get; set; }
        Sig2AI RegulationTemp_FBC10 { get; set; }
        Sig2AI RegulationHumidity_FB { get; set; }
        Sig2DI Demand { get; set; }
        Sig2AFB DisplayUnitF { get; set; }
        Sig2AFB SetpointC10 { get; set; }
        Sig2AI MinimumSetpointFeedbackC10 { get; set; }
        Sig2AI MaximumSetpointFeedbackC10 { get; set; }
        Action<bool> TempUp { get; set; }
        Action<bool> TempDn { get; set; }
    }

    public interface IClimaDev : IClimaUI
    {
        void BindSetPointFeedback(ClimaUI_.SpaceSystemMode_e? mod, ISig2 sp);
    }
}
