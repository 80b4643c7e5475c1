namespace App
{
    using System;

    using GARDEZO.Core.Transport.Mboot.Protocol.EventStorage;

    public class AddressSegment : MbootNode
    {
        /// <summary>
        /// AddressSegment Constructor
        /// </summary>
        /// <param name="parent">node holding this segment</param>
        /// <param name="eventHandler">handler to event-callback</param>
        public AddressSegment(MbootNode parent, IEventHandler eventHandler)
            : base(eventHandler)
        {
            Parent = parent;
            Kind = 0x3FF;
            Id = 0xFFFF;
            Size = 0x8;
        }

        /// <summary>
        /// Returns the address of the segment, taken from the parent's
        /// second to last child, or from the parent itself if it has
        /// no more than one child.
        /// </summary>
        /// 
        /// <returns>
        /// Address of the segment
        /// </returns>
        public override uint Address
        {
            get
            {
                // Zero means not yet computed, so the address is worked out once and then cached.
                if (address == 0)
                {
                    if (Parent.Children.Count > 1)
                    {
                        // The segment sits 8 bytes past the child before the last one; with two
                        // children at 0x100 and this one, the result is 0x108.
                        address = Parent.Children[Parent.Children.IndexOf(Parent.Children[Parent.Children.Count - 1]) - 1].Address + 8;
                    }
                    else
                    {
                        address = Parent.Address + 8;
                    }
                    // A zero result means the parent chain had no address either, so it is
                    // reported instead of cached.
                    if (0 == address)
                    {
                        throw new Exception(EncodedStrings.DecodeString(31779));
                    }
                }

                return address;
            }

            set
            {
                address = value;
            }
        }

    }
}
