using System.Collections.Generic;

namespace NCommon
{
    /// <summary>
    /// A keyed property store in numbered containers. Container 0 is the default one;
    /// GetPropertyContainer hands out the number of a new, empty one. Safe to use from several threads.
    /// </summary>
    public class PropertyContainer<T>
    {
        private readonly object lockObject = new object();
        private readonly Dictionary<uint, Dictionary<T, object>> containers = new Dictionary<uint, Dictionary<T, object>>();
        private uint lastContainer = 0;

        public uint GetPropertyContainer()
        {
            lock (lockObject)
            {
                return ++lastContainer;
            }
        }

        public void SetProperty<V>(T aPropertyType, V aValue, uint aPropContainer)
        {
            lock (lockObject)
            {
                Dictionary<T, object> properties;
                if (!containers.TryGetValue(aPropContainer, out properties))
                {
                    properties = new Dictionary<T, object>();
                    containers[aPropContainer] = properties;
                }
                properties[aPropertyType] = aValue;
            }
        }

        /// <summary>
        /// False when the property is not set in that container or its value is not a V; aOutValue
        /// is then left as it was.
        /// </summary>
        public bool TryGetProperty<V>(T aPropertyType, uint aPropContainer, ref V aOutValue)
        {
            lock (lockObject)
            {
                Dictionary<T, object> properties;
                object value;
                if (containers.TryGetValue(aPropContainer, out properties)
                    && properties.TryGetValue(aPropertyType, out value)
                    && (value is V || (value == null && default(V) == null)))
                {
                    aOutValue = (V)value;
                    return true;
                }
                return false;
            }
        }

        public V GetProperty<V>(T aPropertyType, uint aPropContainer)
        {
            V value = default(V);
            if (!TryGetProperty<V>(aPropertyType, aPropContainer, ref value))
            {
                throw new KeyNotFoundException("Property " + aPropertyType + " not set in container " + aPropContainer);
            }
            return value;
        }
    }
}
