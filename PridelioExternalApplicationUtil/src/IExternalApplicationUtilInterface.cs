/*
 * Commands each side of the util link accepts: start, stop, properties and data for a util,
 * addressed by classroom and destination objects.
 */
using System;
using System.Collections;

namespace Pridelio.ExternalApplicationUtil
{
  public interface IExternalApplicationUtilInterface
  {

    void Start(int utilId, Object classroom, Object destination);

    void Stop(int utilId, Object classroom, Object destination);
        
    void Properties(int utilId, Object classroom, Object destination, Hashtable properties);

    void PassData(byte[] data, Object classroom, Object destination);

    void PassData(byte[] data, int utilId, Object classroom, Object destination);
  }
}
