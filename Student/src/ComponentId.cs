
namespace StudentApplication
{
    /// <summary>
    /// Component identifications
    /// </summary>
    public enum ComponentId
    {
        /// <summary>
        /// component id - None
        /// </summary>
        None,

        /// <summary>
        /// component id - Buttonarea
        /// </summary>
        ButtonareaId,

        /// <summary>
        /// component id - Volumebar
        /// </summary>
        VolumebarId,

        /// <summary>
        /// component id - Statusarea
        /// </summary>
        StatusareaId,
        
        /// <summary>
        /// component id - LessonfilesClosed
        /// </summary>
        LessonfilesClosedId,        
        
        /// <summary>
        /// component id - Lessonfilesopen
        /// </summary>
        LessonfilesopenId,

        /// <summary>
        /// component id - Player
        /// </summary>
        PlayerId,

        /// <summary>
        /// component id - Chat
        /// </summary>
        ChatId,

        /// <summary>
        /// component id - ButtonMinimize
        /// </summary>
        ButtonMinimizeId,

        /// <summary>
        /// component id - ButtonClosed
        /// </summary>
        ButtonClosedId
    }
}
