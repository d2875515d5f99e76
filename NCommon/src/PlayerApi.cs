using System;

namespace NCommon
{
    /// <summary>
    /// A host of the player engine's objects (timeline, XML parser): they send their requests and
    /// reports to it.
    /// </summary>
    public interface IPlayerApi
    {
        void StartMicRecord();
        void StopMicRecord();
        void StartVoipRecord();
        void StopVoipRecord();
        void EventCall(TEventCall aEventCall);
        void EventCall(TEventCall aEventCall, uint aPropertyContainer);
        void AsyncAnnotationCall(TAnnotationCallType aAnnotationCallType, IAnnotation aAnnotation, uint aPropertyContainer);
        void AsyncEventCallback(TEventCallback aEventCallback);
    }

    public interface IPlayerApiTimeline
    {
        void TimelineInfoHandler(TimelineInfo aInfo);
    }

    public interface IPlayerApiXml
    {
        void XmlParserReady(TError aError, TEventCall aEventCall);
    }

    /// <summary>
    /// Properties kept by key in numbered containers; container 0 is the default one.
    /// </summary>
    public interface IPropertyContainer<T>
    {
        bool TryGetProperty<V>(T aPropertyType, uint aPropContainer, ref V aOutValue);
        V GetProperty<V>(T aPropertyType);
        V GetProperty<V>(T aPropertyType, uint aPropContainer);
        void SetProperty<V>(T aPropertyType, V aValue);
        void SetProperty<V>(T aPropertyType, V aValue, uint aPropContainer);
        uint GetPropertyContainer();
    }
}
