/// <summary>
/// The pages of the wizard: the source page, the track page of a CD, and the output pages of a
/// karaoke and of a VoIP capture.
/// </summary>
public enum FormState
{
    file_selection_from_file,
    file_selection,
    container_type,
    container_type_1,
}

/// <summary>
/// The source chosen on the source page, one per option slot. The older page named the same three
/// slots after its eject choices; those names stay, with the value of their slot.
/// </summary>
public enum SelectionMode
{
    Disabled,
    from_file,
    from_karaoke,
    from_voip,
    EjectNever = from_file,
    EjectIfSuccessful = from_karaoke,
    EjectAlways = from_voip,
}

/// <summary>
/// What an extraction or capture is converted to: a WAV file, a raw MP3 or AAC file, or a container
/// (compressed audio with an XML transcript). The older output page's formats stay; its MP3 and WAV
/// are the raw MP3 and the WAV.
/// </summary>
public enum ConversionMode
{
    None,
    wav,
    rawmp3,
    rawaac,
    mp4,
    MP2,
    OGG,
    MP3 = rawmp3,
    WAV = wav,
}
