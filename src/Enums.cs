/*
 * Defines the option sets for serial and port settings, keyboard layouts, frame filtering, chunk
 * selection, code pages, line settings, daylight saving, device kinds, log format, separators, USB
 * speed, special keys and data targets. Every member has an explicit value, numbered consecutively
 * from 0 within its enum, and a DescriptionAttribute whose readable text can be fetched through
 * reflection. The values are positions in a list, not the quantities the names mention. Code that
 * stores or casts them depends on the order staying fixed.
 */
using System.ComponentModel;

namespace BelvaRa
{
    /// <summary>
    /// Zero is Active, so an unset SerialModes field or default(SerialModes) reads as Active.
    /// </summary>
    public enum SerialModes
    {
        [Description("Active")]
        Active = 0,

        [Description("Passive")]
        Passive = 1,
    }

    /// <summary>
    /// Uses the same names and numbers as SerialTargets, but the two are separate types, so turning
    /// a value of one into the other needs an explicit cast.
    /// </summary>
    public enum EnablePorts
    {
        [Description("Both ports")]
        Both = 0,

        [Description("Port 0")]
        Port0 = 1,

        [Description("Port 1")]
        Port1 = 2,

        [Description("Disable ports")]
        None = 3,
    }

    /// <summary>
    /// Holds 48 layouts, numbered 0 through 47 in alphabetical order of their descriptions;
    /// inserting a layout in the middle would renumber every later member and change what any
    /// stored integer means.
    /// </summary>
    public enum Layouts
    {
        [Description("Arabic")]
        Arabic = 0,

        [Description("Belarusian")]
        Belarusian = 1,

        [Description("Bosnian")]
        Bosnian = 2,

        [Description("Bulgarian")]
        Bulgarian = 3,

        [Description("Canadian (French)")]
        CanadianFrench = 4,

        [Description("Canadian (Multilingual)")]
        CanadianMultilingual = 5,

        [Description("Croatian")]
        Croatian = 6,

        [Description("Czech (QWERTY)")]
        CzechQWERTY = 7,

        [Description("Czech (QWERTZ)")]
        CzechQWERTZ = 8,

        [Description("Danish")]
        Danish = 9,

        [Description("Dutch (Belgian)")]
        DutchBelgian = 10,

        [Description("Dutch (Netherlands)")]
        DutchNetherlands = 11,

        [Description("English (UK)")]
        EnglishUK = 12,

        [Description("English (US Dvorak)")]
        EnglishUSDvorak = 13,

        [Description("English (US Standard)")]
        EnglishUSStandard = 14,

        [Description("Estonian")]
        Estonian = 15,

        [Description("Faroese")]
        Faroese = 16,

        [Description("Finnish")]
        Finnish = 17,

        [Description("French")]
        French = 18,

        [Description("French (Belgian)")]
        FrenchBelgian = 19,

        [Description("German")]
        German = 20,

        [Description("Greek")]
        Greek = 21,

        [Description("Hebrew")]
        Hebrew = 22,

        [Description("Hungarian")]
        Hungarian = 23,

        [Description("Irish")]
        Irish = 24,

        [Description("Italian")]
        Italian = 25,

        [Description("Latvian")]
        Latvian = 26,

        [Description("Lithuanian")]
        Lithuanian = 27,

        [Description("Macintosh (US Standard)")]
        MacintoshUSStandard = 28,

        [Description("Norwegian")]
        Norwegian = 29,

        [Description("Polish (Programmers)")]
        PolishProgrammers = 30,

        [Description("Polish (QWERTZ)")]
        PolishQWERTZ = 31,

        [Description("Portuguese (Brazil)")]
        PortugueseBrazil = 32,

        [Description("Portuguese (Portugal)")]
        PortuguesePortugal = 33,

        [Description("Romanian")]
        Romanian = 34,

        [Description("Russian")]
        Russian = 35,

        [Description("Serbian")]
        Serbian = 36,

        [Description("Slovak (QWERTY)")]
        SlovakQWERTY = 37,

        [Description("Slovak (QWERTZ)")]
        SlovakQWERTZ = 38,

        [Description("Slovene")]
        Slovene = 39,

        [Description("Spanish (Latin America)")]
        SpanishLatinAmerica = 40,

        [Description("Spanish (Spain)")]
        SpanishSpain = 41,

        [Description("Swedish")]
        Swedish = 42,

        [Description("Swiss (French)")]
        SwissFrench = 43,

        [Description("Swiss (German)")]
        SwissGerman = 44,

        [Description("Swiss (Italian)")]
        SwissItalian = 45,

        [Description("Turkish")]
        Turkish = 46,

        [Description("Ukrainian")]
        Ukrainian = 47,
    }

    /// <summary>
    /// None is 0 and Level1 to Level6 equal their level number, so for this enum the integer value
    /// is the level itself.
    /// </summary>
    public enum FrameFilterLevels
    {
        [Description("No filter")]
        None = 0,

        [Description("Level 1")]
        Level1 = 1,

        [Description("Level 2")]
        Level2 = 2,

        [Description("Level 3")]
        Level3 = 3,

        [Description("Level 4")]
        Level4 = 4,

        [Description("Level 5")]
        Level5 = 5,

        [Description("Level 6")]
        Level6 = 6,
    }

    /// <summary>
    /// Default is 0, so a ChunkTypes value that was never assigned selects Default.
    /// </summary>
    public enum ChunkTypes
    {
        [Description("Default")]
        Default = 0,

        [Description("Last")]
        Last = 1,

        [Description("First")]
        First = 2,

        [Description("From")]
        From = 3,

        [Description("FromTo")]
        FromTo = 4,
    }

    /// <summary>
    /// The number in each name and description is the Windows code page, but the enum value is only
    /// its position: casting CP1251 to int gives 1, not 1251.
    /// </summary>
    public enum CodePages
    {
        [Description("Windows Central Europe (1250)")]
        CP1250 = 0,

        [Description("Windows Cyrillic (1251)")]
        CP1251 = 1,

        [Description("Windows Western (1252)")]
        CP1252 = 2,

        [Description("Windows Greek (1253)")]
        CP1253 = 3,

        [Description("Windows Turkish (1254)")]
        CP1254 = 4,

        [Description("Windows Hebrew (1255)")]
        CP1255 = 5,

        [Description("Windows Arabic (1256)")]
        CP1256 = 6,

        [Description("Windows Baltic (1257)")]
        CP1257 = 7,
    }

    /// <summary>
    /// Values are indexes into this ascending list of rates, not rates: (int)Baudrates.B9600 is 5
    /// and B115200 is 11, so the integer alone does not give the bit rate.
    /// </summary>
    public enum Baudrates
    {
        [Description("300 bps")]
        B300 = 0,

        [Description("600 bps")]
        B600 = 1,

        [Description("1200 bps")]
        B1200 = 2,

        [Description("2400 bps")]
        B2400 = 3,

        [Description("4800 bps")]
        B4800 = 4,

        [Description("9600 bps")]
        B9600 = 5,

        [Description("14400 bps")]
        B14400 = 6,

        [Description("19200 bps")]
        B19200 = 7,

        [Description("38400 bps")]
        B38400 = 8,

        [Description("56000 bps")]
        B56000 = 9,

        [Description("57600 bps")]
        B57600 = 10,

        [Description("115200 bps")]
        B115200 = 11,
    }

    /// <summary>
    /// B5 to B8 map to 0 to 3, so the bit count is the value plus 5; for example, B7 is 2, and 2 +
    /// 5 gives 7.
    /// </summary>
    public enum DataBits
    {
        [Description("5 bits")]
        B5 = 0,

        [Description("6 bits")]
        B6 = 1,

        [Description("7 bits")]
        B7 = 2,

        [Description("8 bits")]
        B8 = 3,
    }

    /// <summary>
    /// B15 stands for 1.5 stop bits, as its description says; the values 0, 1 and 2 are positions,
    /// so B2 happens to equal 2 while B15 is 1.
    /// </summary>
    public enum StopBits
    {
        [Description("1 stop bit")]
        B1 = 0,

        [Description("1.5 stop bits")]
        B15 = 1,

        [Description("2 stop bits")]
        B2 = 2,
    }

    /// <summary>
    /// No is 0, so an unset parity reads as no parity; the other four follow in the order even,
    /// odd, space, mark.
    /// </summary>
    public enum ParityTypes
    {
        [Description("No parity")]
        No = 0,

        [Description("Even parity")]
        Even = 1,

        [Description("Odd parity")]
        Odd = 2,

        [Description("Space parity")]
        Space = 3,

        [Description("Mark parity")]
        Mark = 4,
    }

    /// <summary>
    /// No and Yes are 0 and 1, and the two automatic rules follow as 2 for the US standard and 3
    /// for the EU standard.
    /// </summary>
    public enum DaylighSavingTimeTypes
    {
        [Description("No")]
        No = 0,

        [Description("Yes")]
        Yes = 1,

        [Description("Auto (US Standard)")]
        AutoUs = 2,

        [Description("Auto (EU Standard)")]
        AutoEu = 3,
    }

    /// <summary>
    /// Unknown is 0, so a DeviceTypes value that was never assigned reads as Unknown; the 13
    /// concrete device kinds take 1 to 13.
    /// </summary>
    public enum DeviceTypes
    {
        [Description("Unknown")]
        Unknown = 0,

        [Description("Keyboard Tap 2 Ethernet")]
        Kbd2EthTap = 1,

        [Description("Keyboard Host 2 Ethernet")]
        Kbd2EthHost = 2,

        [Description("Ethernet 2 Keyboard")]
        Eth2Kbd = 3,

        [Description("Serial 2 Ethernet")]
        Ser2Eth = 4,

        [Description("Ethernet 2 Serial")]
        Eth2Ser = 5,

        [Description("Keyboard Multilogger 3-Channel")]
        Kbd2EthMulti3 = 6,

        [Description("Keyboard Multilogger 5-Channel")]
        Kbd2EthMulti5 = 7,

        [Description("Sensor 2 Ethernet")]
        Sens2Eth = 8,

        [Description("Temperature 2 Ethernet")]
        Temp2Eth = 9,

        [Description("Gas Concentration 2 Ethernet")]
        Gas2Eth = 10,

        [Description("HID Decoder")]
        HidDec = 11,

        [Description("Logging Server")]
        Eth2Log = 12,

        [Description("Video Server")]
        VideoServer = 13,
    }

    /// <summary>
    /// Each description gives the output size per character: 1 byte for Bin, 2 for Hex and 3 for
    /// Dec, so 10 characters take 10, 20 or 30 bytes.
    /// </summary>
    public enum LogModes
    {
        [Description("Binary (1 byte per char)")]
        Bin = 0,

        [Description("Hexadecimal (2 bytes per char)")]
        Hex = 1,

        [Description("Decimal (3 bytes per char)")]
        Dec = 2,
    }

    /// <summary>
    /// None is 0, so a default value means no separator; values 1 to 4 are space, comma, tab and
    /// new line.
    /// </summary>
    public enum Separators
    {
        [Description("No separator")]
        None = 0,

        [Description("Space sign")]
        Space = 1,

        [Description("Comma")]
        Comma = 2,

        [Description("Tabulator")]
        Tab = 3,

        [Description("New line")]
        NewLine = 4,
    }

    /// <summary>
    /// Auto is 0 and therefore the default; the descriptions give Low as 1.5 Mbps and Full as 12
    /// Mbps.
    /// </summary>
    public enum UsbDeviceSpeeds
    {
        [Description("Auto")]
        Auto = 0,

        [Description("Low (1.5Mbps)")]
        Low = 1,

        [Description("Full (12Mbps)")]
        Full = 2,
    }

    /// <summary>
    /// Has the same four names and values as EnablePorts: Both 0, Port0 1, Port1 2, None 3.
    /// </summary>
    public enum SerialTargets
    {
        [Description("Both ports")]
        Both = 0,

        [Description("Port 0")]
        Port0 = 1,

        [Description("Port 1")]
        Port1 = 2,

        [Description("None")]
        None = 3,
    }

    /// <summary>
    /// Ordered from None (0) through Some (1) to All (2).
    /// </summary>
    public enum SpecialKeys
    {
        [Description("No special keys")]
        None = 0,

        [Description("Some special keys")]
        Some = 1,

        [Description("All special keys")]
        All = 2,
    }

    /// <summary>
    /// Network is 0 and therefore the default, and None, described as purging data, is 3; Com is
    /// described as streaming over local USB.
    /// </summary>
    public enum Targets
    {
        [Description("Stream over network (UDP)")]
        Network = 0,

        [Description("Stream over local USB")]
        Com = 1,

        [Description("Store to local flash")]
        Flash = 2,

        [Description("Purge data")]
        None = 3,
    }
}
