/*
 * Identifies an endpoint by one URI string built at construction; two endpoints match only when
 * their URI strings are equal.
 */
using GARDEZO.Core.Communication.Media;

namespace App
{
   public class ConnectionInfo : IConnectionEndpoint
   {
      
      private string connUri;

      public ConnectionInfo(string host, int port, bool useHdlc)
      {
         ConnUri = useHdlc
            ? string.Format("hdlc://{0}:{1}/", host, port)
            : string.Format("tcp://{0}:{1}", host, port);
      }

      public bool IsSameEndpoint(IConnectionEndpoint other)
      {
         // other must not be null, since its ConnUri is read directly.
         return other.ConnUri == ConnUri;
      }

      public string ConnUri
      {
         get { return connUri; }
         private set { connUri = value; }
      }
   }
}
