/*
 * Converts between line-oriented text messages on a stream and message or command objects, in both
 * directions. Deserialize reads one line of bytes and hands it to ParseMessage, which chooses a
 * message kind from the first separator-delimited field and fills the message from the later
 * fields by position. Serialize does the reverse: FormatMessage writes a kind prefix and the
 * fields in the same order ParseMessage reads them, and Serialize then writes the text as ASCII.
 * The trailer field is shared state: parsing a settings or control-text line with a third field
 * replaces it, and FormatMessage adds it to the end of the text it builds.
 */
using System;
using System.IO;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

namespace App {
	public class RemoteMsgFormatter : IFormatter {
    /// <summary>
    /// Starts as the constructor argument. It is overwritten by ParseMessage, so one instance that
    /// both parses and formats sends back the trailer it last received.
    /// </summary>
    private string trailer;
    public RemoteMsgFormatter(string trailerText) { trailer = trailerText; }
    /// <summary>
    /// Static, so it is shared by every instance. When it is true, Serialize logs each outgoing
    /// line before writing it.
    /// </summary>
    public static bool TraceEnabled = true;
    public string Trailer
    {
      get
      {
        return trailer;
      }
    }
    public SerializationBinder Binder
    {
      get  {        throw new NotImplementedException();      }
      set  {        throw new NotImplementedException();      }
    }
    public StreamingContext Context
    {
      get      {        throw new NotImplementedException();      }
      set      {        throw new NotImplementedException();      }
    }
    /// <summary>
    /// Reads one byte at a time up to LF (10) or end of stream. CR (13) is dropped, so the bytes
    /// "AB\r\n" give "AB" and leave the stream just past the LF, ready for the next call. An empty
    /// line or an immediate end of stream returns null without parsing.
    /// </summary>
    public Object Deserialize(Stream serializationStream)
    {
      string line = "";
      int ch;
      do {
        ch = serializationStream.ReadByte();
        if (ch < 0 || ch == 10)
          break;  // EOF or End Of Line
        else if (ch != 13)
          line += (Char)ch;
      } while (ch != 10);
      if (line == "") return null;
      return ParseMessage(line);
    }
    /// <summary>
    /// A line with the command prefix goes whole to Command.Create. Any other line is split on
    /// every character of the separator string, not on the string as a unit.
    /// </summary>
    public Object ParseMessage(string message) {
      NORVATIA.RemoteHMI.csRemoteHMIMsg msg = null;
      try {
        if (message.StartsWith(EncodedStrings.DecodeString(35814))) {
            return Command
           .Create(message);        }
        String separator =
          EncodedStrings.DecodeString(2149);
        string[] pieces = message
          .Split(separator.ToCharArray());
        // Lowercasing uses a fixed culture with useUserOverride false, so the result does not
        // depend on the user's locale settings.
        string kind = pieces[0].ToLower(new CultureInfo(
          EncodedStrings.DecodeString(6840),
          false));
        // Any third field replaces the trailer, which changes the text of every later Serialize on
        // this instance.
        if (kind == EncodedStrings.DecodeString(84887)) {
              msg = new NORVATIA.RemoteHMI.csRemoteHMIMsg(
                NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Settings);
              msg
                .CommSettings = ParseCommSettings(pieces[1]);
              if (pieces.Length >= 3) { trailer = pieces[2]; }
        } else if (kind == EncodedStrings.DecodeString(84894)) {
              msg = new NORVATIA.RemoteHMI.csRemoteHMIMsg(
                NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Plain);
              msg.IntRetval = int.Parse(pieces[1]);
        } else if (kind == EncodedStrings.DecodeString(84901)) {
              msg = new NORVATIA.RemoteHMI.csRemoteHMIMsg(
                NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Reserved3);
        } else if (kind == EncodedStrings.DecodeString(84908)) {
              msg = new NORVATIA.RemoteHMI.csRemoteHMIMsg(
                NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Reserved4);
              msg.IntRetval = int.Parse(pieces[1]);
        } else if (kind == EncodedStrings.DecodeString(84915)) {
              // These three kinds share one layout and differ only in Channel. For example, the
              // fields ["kind","5","0A0B","100"] give Sequence 5, the payload parsed from "0A0B",
              // and WaitTimeInMs 100. A sequence above 255 makes byte.Parse throw, and the outer
              // catch then records the exception on the message.
              msg = new NORVATIA.RemoteHMI.csRemoteHMIMsg(
                NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.HmiMessage);
              msg.HmiMsg = new Packet();
              msg.HmiMsg.Channel =
                (int)LogLevel3.Debug;
              msg.HmiMsg.Sequence =
                byte.Parse(pieces[1]);
              msg.HmiMsg.Payload =
                HexConverter.ParseHex(pieces[2]);
              msg.WaitTimeInMs =
                int.Parse(pieces[3]);
        } else if (kind == EncodedStrings.DecodeString(84922)) {
              msg = new NORVATIA.RemoteHMI.csRemoteHMIMsg(
                NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.HmiMessage);
              msg.HmiMsg = new Packet();
              msg.HmiMsg.Channel =
                (int)LogLevel3.Info;
              msg.HmiMsg.Sequence =
                byte.Parse(pieces[1]);
              msg.HmiMsg.Payload =
                HexConverter.ParseHex(pieces[2]);
              msg.WaitTimeInMs =
                int.Parse(pieces[3]);
        } else if (kind == EncodedStrings.DecodeString(84929)) {
              msg = new NORVATIA.RemoteHMI.csRemoteHMIMsg(
                NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.HmiMessage);
              msg.HmiMsg = new Packet();
              msg.HmiMsg.Channel =
                (int)LogLevel3.Warn;
              msg.HmiMsg.Sequence =
                byte.Parse(pieces[1]);
              msg.HmiMsg.Payload =
                HexConverter.ParseHex(pieces[2]);
              msg.WaitTimeInMs =
                int.Parse(pieces[3]);
        } else if (kind == EncodedStrings.DecodeString(84938)) {
              // This layout puts IntRetval first and has no wait time. IntRetval is preset to
              // int.MinValue, so a value that fails to parse can be told apart. The inner try logs
              // a bad or missing field and still returns the message with whatever was parsed
              // before the failure.
              msg = new NORVATIA.RemoteHMI.csRemoteHMIMsg(
                NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.HmiMessage);
              msg.IntRetval = int.MinValue;
              msg.HmiMsg = new Packet();
              msg.HmiMsg.Channel =
                (int)LogLevel3.Error;
              try {
                msg.IntRetval = int.Parse(pieces[1]);
                msg.HmiMsg.Sequence =
                  byte.Parse(pieces[2]);
                msg.HmiMsg.Payload =
                  HexConverter.ParseHex(pieces[3]);
              } catch (Exception x) { Logger2.Log(x); }
        } else if (kind == EncodedStrings.DecodeString(84945)) {
              msg = new NORVATIA.RemoteHMI.csRemoteHMIMsg(
                NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Reserved5);
        } else if (kind == EncodedStrings.DecodeString(84952)) {
              msg = new NORVATIA.RemoteHMI.csRemoteHMIMsg(
                NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Reserved6);
              msg.IntRetval = int.Parse(pieces[1]);
        } else if (kind == EncodedStrings.DecodeString(84959)) {
              msg = new NORVATIA.RemoteHMI.csRemoteHMIMsg(
                NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.ControlText);
              msg.ControlString = pieces[1];
              if (pieces.Length >= 3) { trailer = pieces[2]; }
        } else if (kind == EncodedStrings.DecodeString(84970)) {
              msg = new NORVATIA.RemoteHMI.csRemoteHMIMsg(
                NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Other);
              msg.IntRetval = int.Parse(pieces[1]);
        } else {
            // For an unknown kind, msg stays null, so the caller receives null after this log.
            Logger2.Log(
              EncodedStrings.DecodeString(84981) + pieces[0]
              + EncodedStrings.DecodeString(20262));
        }
      } catch (Exception ex) {
        // This catches missing fields (IndexOutOfRangeException) and parse failures. For example,
        // a Plain line with no second field has already created msg, so it comes back as Plain
        // with Except set. If the failure happened before any message was created, a None-kind
        // message carries the exception instead, so the result is not null.
        Logger2.Log(ex);
        if (msg == null) {
          msg = new NORVATIA.RemoteHMI.csRemoteHMIMsg(
            NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.None);
        }
        msg.Except = ex;
      }
      return msg;
    }
    /// <summary>
    /// The type checks use exact equality, so subclasses match neither branch and go to
    /// Logger2.Throw. A message gets a terminator appended; a command is written exactly as
    /// GetSource returns it. ASCIIEncoding replaces any non-ASCII character with '?'.
    /// </summary>
    public void Serialize(Stream serializationStream, Object graph)
    {
      string line = "";
      Type type = graph.GetType();
      if (type == typeof(NORVATIA.RemoteHMI.csRemoteHMIMsg)) {
        line
          = FormatMessage((NORVATIA.RemoteHMI.csRemoteHMIMsg)graph) +
          EncodedStrings.DecodeString(51405);
        if (TraceEnabled) {
          Logger2.Log(line); }
      } else if (type == typeof(Command)) {
        line = ((Command)graph).GetSource();
        if (TraceEnabled) {
          Logger2.Log(line); }
      } else { Logger2.Throw(
        EncodedStrings.DecodeString(85014)); }
      byte[] b = new ASCIIEncoding().GetBytes(line);
      serializationStream.Write(b, 0, b.Length);
    }
    public ISurrogateSelector SurrogateSelector
    {
      get { throw new NotImplementedException(); }
      set { throw new NotImplementedException(); }
    }
    /// <summary>
    /// Each kind's prefix comes first, followed by its fields in parse order. The separator and the
    /// trailer are added after the switch.
    /// </summary>
    private String FormatMessage(
      NORVATIA.RemoteHMI.csRemoteHMIMsg msg) {
      string result = null;
      switch (msg.CallType) {
        case NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Reserved5:
          result
            = EncodedStrings.DecodeString(84945);
          break;
        case NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Reserved6:
          result
            = EncodedStrings.DecodeString(85178);
          result += msg.IntRetval;
          break;
        case NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Settings:
          result
            = EncodedStrings.DecodeString(85187);
          result += FormatCommSettings(
            msg.CommSettings);
          break;
        case NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Plain:
          result
            = EncodedStrings.DecodeString(85196);
          result += msg.IntRetval.ToString();
          break;
        case NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Reserved3:
          result
            = EncodedStrings.DecodeString(84901);
          break;
        case NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Reserved4:
          result
            = EncodedStrings.DecodeString(85205);
          result += msg.IntRetval.ToString();
          break;
        case NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.HmiMessage:
          // Channel is cast to LogLevel3. A channel that matches none of the four cases leaves
          // result null, so only the separator and the trailer follow.
          switch ((LogLevel3)msg.HmiMsg.Channel) {
            case LogLevel3.Error:
              result
                  = EncodedStrings.DecodeString(85214);
              // The order is IntRetval, then sequence, then payload, with no wait time. This
              // matches the Error branch of ParseMessage.
              result += msg.IntRetval.ToString()
                + EncodedStrings.DecodeString(2149);
              result += msg.HmiMsg.Sequence
                + EncodedStrings.DecodeString(2149);
              // The payload is written with BitConverter.ToString, which gives hyphenated hex:
              // {0x0A,0x0B} becomes "0A-0B". A null payload leaves this field empty.
              if (msg.HmiMsg.Payload != null)
                result += BitConverter.ToString(
                  msg.HmiMsg.Payload);
              break;
            case LogLevel3.Debug:
              result
                  = EncodedStrings.DecodeString(85223);
              result += msg.HmiMsg.Sequence
                + EncodedStrings.DecodeString(2149);
              if (msg.HmiMsg.Payload != null)
                result += BitConverter.ToString(
                  msg.HmiMsg.Payload);
              result +=
                EncodedStrings.DecodeString(2149)
                + msg.WaitTimeInMs.ToString();
              break;
            case LogLevel3.Info:
              result
                  = EncodedStrings.DecodeString(85232);
              result += msg.HmiMsg.Sequence
                + EncodedStrings.DecodeString(2149);
              if (msg.HmiMsg.Payload != null)
                result += BitConverter.ToString(
                  msg.HmiMsg.Payload);
              result +=
                EncodedStrings.DecodeString(2149)
                + msg.WaitTimeInMs.ToString();
              break;
            case LogLevel3.Warn:
              result
                  = EncodedStrings.DecodeString(85241);
              result += msg.HmiMsg.Sequence
                + EncodedStrings.DecodeString(2149);
              if (msg.HmiMsg.Payload != null)
                result += BitConverter.ToString(
                  msg.HmiMsg.Payload);
              result +=
                EncodedStrings.DecodeString(2149)
                + msg.WaitTimeInMs.ToString();
              break;
          }
          break;
        case NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.ControlText:
          // The control string is inserted through a format string rather than concatenated.
          result
            = string.Format(EncodedStrings.DecodeString(85252),
                          msg.ControlString);
          break;
        case NORVATIA.RemoteHMI.csRemoteHMIMsg.CallKind.Other:
          result
            = string.Format(EncodedStrings.DecodeString(85271),
                          msg.IntRetval);
          break;
        // Any CallType not listed above, such as None, is passed to Logger2.Throw together with
        // its name.
        default:
          Logger2.Throw(
            EncodedStrings.DecodeString(85290)
            + msg.CallType + EncodedStrings.DecodeString(20262));
          break;
      }
      // This runs after whichever case completed, so the trailer is appended even when the inner
      // switch left result null.
      result +=
        EncodedStrings.DecodeString(2149) + trailer;

      return result;
    }

    /// <summary>
    /// Settings are written as the endpoint's ConnUri string.
    /// </summary>
    private string FormatCommSettings(IConnectionEndpoint endpoint)
        => endpoint.ConnUri;

    public static IConnectionEndpoint ParseCommSettings(string settings)
    {
      // Null input is logged and returns null, so the settings message gets a null CommSettings.
      if (settings==null) { Logger2.Log(EncodedStrings.DecodeString(85325)); return null; }
      // Text without a ':' is rejected: it is logged and null is returned.
      int colonIndex = settings.IndexOf(':');
      if (colonIndex<0) { Logger2.Log(
        string.Format(EncodedStrings.DecodeString(85485), settings)); return null; }
      IConnectionEndpoint result =
        null;
      if (result==null) { Logger2.Log(string.Format(
        EncodedStrings.DecodeString(85522), settings)); }
      return result;
    }
  }

}
