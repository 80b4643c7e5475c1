/*
 * Exposes a message payload as a board state value.
 */
namespace App
{
	public class BoardState : ProtocolMessageBase, GARDEZO.Core.Safety.IBoardState
	{
		internal BoardState(byte[] data, int dataOffset = 0, bool encoded = false)
			: base(data, dataOffset, encoded)
		{
		}

		public GARDEZO.Core.Safety.BoadState State
		{
			// Only the two low bits of the first byte count, so a byte of 0x07 gives state 3.
			get { return (GARDEZO.Core.Safety.BoadState)(EndianBitConverter.ReadByte(payload, offset, isEncoded) & 3); }
		}
	}
}
