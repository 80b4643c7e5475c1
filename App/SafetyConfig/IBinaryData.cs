/*
 * Binary data paired with a checksum, both as settable byte arrays.
 */
namespace App.SafetyConfig
{
	public interface IBinaryData
	{
		byte[] Payload { get; set; }
		byte[] Checksum { get; set; }
	}
}
