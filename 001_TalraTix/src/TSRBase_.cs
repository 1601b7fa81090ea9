namespace TalraTix;

using Crestron.SimplSharp;

public class TSRBase_(string id) {
    public readonly string ID = id;

    /// <summary>
    /// This name has no separator before the suffix: id "TV1" gives "TV1media_select", while the
    /// keys below give names like "TV1_Power".
    /// </summary>
    public readonly Sig2A media_select = new Sig2A(id + "media_select");
    public readonly Sig2DI ChannelDown = new Sig2DI(id + "_ChannelDown");
    public readonly Sig2DI ChannelUp = new Sig2DI(id + "_ChannelUp");
    public readonly Sig2DI DialPadDown = new Sig2DI(id + "_DialPadDown");
    public readonly Sig2DI DialPadUp = new Sig2DI(id + "_DialPadUp");
    public readonly Sig2DI DialPadLeft = new Sig2DI(id + "_DialPadLeft");
    public readonly Sig2DI DialPadRight = new Sig2DI(id + "_DialPadRight");
    public readonly Sig2DI DialPadSelect = new Sig2DI(id + "_DialPadSelect");
    public readonly Sig2DI Dvr = new Sig2DI(id + "_Dvr");
    public readonly Sig2DI Exit = new Sig2DI(id + "_Exit");
    public readonly Sig2DI FastForward = new Sig2DI(id + "_FastForward");
    public readonly Sig2DI Green = new Sig2DI(id + "_Green");
    public readonly Sig2DI Guide = new Sig2DI(id + "_Guide");
    public readonly Sig2DI Home = new Sig2DI(id + "_Home");
    public readonly Sig2DI Info = new Sig2DI(id + "_Info");
    public readonly Sig2DI Last = new Sig2DI(id + "_Last");
    public readonly Sig2DI Menu = new Sig2DI(id + "_Menu");
    public readonly Sig2DI Mute = new Sig2DI(id + "_Mute");
    public readonly Sig2DI Pause = new Sig2DI(id + "_Pause");
    public readonly Sig2DI Play = new Sig2DI(id + "_Play");
    public readonly Sig2DI Power = new Sig2DI(id + "_Power");
    public readonly Sig2DI Record = new Sig2DI(id + "_Record");
    public readonly Sig2DI Red = new Sig2DI(id + "_Red");
    public readonly Sig2DI Rewind = new Sig2DI(id + "_Rewind");
    public readonly Sig2DI SkipBack = new Sig2DI(id + "_SkipBack");
    public readonly Sig2DI SkipForward = new Sig2DI(id + "_SkipForward");
    public readonly Sig2DI Stop = new Sig2DI(id + "_Stop");
    public readonly Sig2DI VolumeDown = new Sig2DI(id + "_VolumeDown");
    public readonly Sig2DI VolumeUp = new Sig2DI(id + "_VolumeUp");
    public readonly Sig2DI Yellow = new Sig2DI(id + "_Yellow");
    public readonly Sig2DI Blue = new Sig2DI(id + "_Blue");


    /// <summary>
    /// Virtual, so a derived class can call base.Bind and then register its own extra signals on
    /// the same SigIO.
    /// </summary>
    public virtual void Bind(SigIO io) {
        io.I.TryAdd(media_select);
        // Direction is fixed here: media_select is the only input, and all thirty key signals are
        // outputs.
        io.O.TryAdd(Power);
        io.O.TryAdd(Home);
        io.O.TryAdd(Menu);
        io.O.TryAdd(Guide);
        io.O.TryAdd(Info);
        io.O.TryAdd(VolumeUp);
        io.O.TryAdd(VolumeDown);

        io.O.TryAdd(DialPadUp);
        io.O.TryAdd(DialPadDown);
        io.O.TryAdd(DialPadLeft);
        io.O.TryAdd(DialPadRight);
        io.O.TryAdd(DialPadSelect);
        io.O.TryAdd(ChannelUp);
        io.O.TryAdd(ChannelDown);
        io.O.TryAdd(Mute);
        io.O.TryAdd(Exit);
        io.O.TryAdd(Last);
        io.O.TryAdd(Play);
        io.O.TryAdd(Pause);
        io.O.TryAdd(Rewind);
        io.O.TryAdd(FastForward);
        io.O.TryAdd(SkipBack);
        io.O.TryAdd(SkipForward);
        io.O.TryAdd(Stop);
        io.O.TryAdd(Record);
        io.O.TryAdd(Dvr);
        io.O.TryAdd(Red);
        io.O.TryAdd(Green);
        io.O.TryAdd(Yellow);
        io.O.TryAdd(Blue);
    }

}
