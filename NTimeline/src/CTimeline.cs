using System;
using System.Collections.Generic;
using NCommon;

namespace NTimeline
{
    /// <summary>
    /// The annotations of the opened content (media, bookmarks, subtitles, texts ...) on one
    /// timeline. Its host hands it requests with EventCall; the annotation or id of a request is a
    /// property in the host's property container. The timeline keeps its own copy of each
    /// annotation and reports every change back to the host.
    /// </summary>
    public class CTimeline
    {
        private readonly IPlayerApi iPlayerApi;
        private readonly List<TAnnotation> iAnnotations = new List<TAnnotation>();
        private readonly object iLock = new object();

        public CTimeline(IPlayerApi aPlayerApi)
        {
            iPlayerApi = aPlayerApi;
        }

        /// <summary>
        /// kAddAnnotation adds the container's kAnnotation; an annotation whose id is already on
        /// the timeline takes the next free id. EEventCallDeletePlayerAnnotation removes the
        /// annotation with the container's EPropertyAnnotationId. Other requests are not the
        /// timeline's and are left alone.
        /// </summary>
        public TError EventCall(TEventCall aEventCall, uint aPropertyContainer)
        {
            IPropertyContainer<TProperty> properties = iPlayerApi as IPropertyContainer<TProperty>;
            if (properties == null)
                return TError.EErrorCodeIllegalOperation;

            switch (aEventCall)
            {
                case TEventCall.kAddAnnotation:
                {
                    IAnnotation source = null;
                    if (!properties.TryGetProperty(TProperty.kAnnotation, aPropertyContainer, ref source) || source == null)
                        return TError.EErrorCodeIllegalOperation;

                    TAnnotation annotation = new TAnnotation(source);
                    lock (iLock)
                    {
                        if (iAnnotations.Exists(a => a.iId == annotation.iId))
                        {
                            short id = 0;
                            foreach (TAnnotation a in iAnnotations)
                                id = Math.Max(id, a.iId);
                            annotation.iId = (short)(id + 1);
                        }
                        iAnnotations.Add(annotation);
                    }
                    iPlayerApi.AsyncAnnotationCall(TAnnotationCallType.AnnotationCreated, annotation, aPropertyContainer);
                    ReportTimelineInfo();
                    return TError.ENoError;
                }
                case TEventCall.EEventCallDeletePlayerAnnotation:
                {
                    object id = null;
                    if (!properties.TryGetProperty(TProperty.EPropertyAnnotationId, aPropertyContainer, ref id) || id == null)
                        return TError.EErrorCodeIllegalOperation;

                    TAnnotation annotation;
                    lock (iLock)
                    {
                        annotation = iAnnotations.Find(a => a.iId == Convert.ToInt64(id));
                        if (annotation == null)
                            return TError.EErrorCodeIllegalOperation;
                        iAnnotations.Remove(annotation);
                    }
                    iPlayerApi.AsyncAnnotationCall(TAnnotationCallType.AnnotationClose, annotation, aPropertyContainer);
                    ReportTimelineInfo();
                    return TError.ENoError;
                }
            }
            return TError.EErrorCodeIllegalOperation;
        }

        /// <summary>
        /// The annotations in the order they were added.
        /// </summary>
        public List<IAnnotation> GetAnnotations()
        {
            lock (iLock)
            {
                return iAnnotations.ConvertAll<IAnnotation>(a => a);
            }
        }

        /// <summary>
        /// Tells a host that listens whether the content has a program track of its own: it has
        /// none while no media annotation is on the timeline.
        /// </summary>
        private void ReportTimelineInfo()
        {
            IPlayerApiTimeline host = iPlayerApi as IPlayerApiTimeline;
            if (host == null)
                return;

            bool media;
            lock (iLock)
            {
                media = iAnnotations.Exists(a => a.iType == TAnnotationType.kMedia
                    || a.iType == TAnnotationType.AnnotaType_Ambient
                    || a.iType == TAnnotationType.EProgramAudioTrack);
            }
            host.TimelineInfoHandler(new TimelineInfo(media ? 0 : TimelineInfo.ProgramTrackSilentFlag));
        }
    }
}
