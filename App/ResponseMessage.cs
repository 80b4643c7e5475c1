/*
 * Message with an object id and data that only code in the same assembly can set; until then Data
 * is null and Object is 0.
 */
using System;
namespace App
{
    public class ResponseMessage : GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage
   {
      private Byte[] data;
      private byte objectId;

      public Byte[] Data
      {
         get { return data; }
         internal set { data = value; }
      }

     
      public Byte Object
      {
         get { return objectId; }

         internal set { objectId = value; }
      }
   }

}
