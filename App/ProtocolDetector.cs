/*
 * Watches an IDataItem's updates and decides from the received bytes whether its channel carries
 * input or output frames. Each update's bytes are appended to a buffer, which is scanned for a
 * frame starting with 16, and the frame's second byte selects the mode. Once a mode is chosen, the
 * detector unsubscribes, calls Commit on the item and raises ProtocolDetected with the item as
 * sender, after which it processes no further updates.
 */
namespace App {
    using System;
    
    
    public class ProtocolDetector {
        
        private ProtocolHandler protocolDetected;
        
        private IDataItem dataItem;
        
        private int inputFrameCount;
        
        private ChannelMode detectedProtocol;
        
        private System.Collections.Generic.List<byte> buffer = new System.Collections.Generic.List<byte>();

    public ProtocolDetector(IDataItem item) {
            dataItem = item;
            // Subscribing before Refresh means an Updated raised during Refresh is already
            // handled.
            dataItem.Updated += new System.EventHandler(this.OnDataItemUpdated);
            dataItem.Refresh();
        }
        
        public ChannelMode DetectedProtocol {
            get {
                return this.detectedProtocol;
            }
            private set {
                this.detectedProtocol = value;
            }
        }
        
        public event ProtocolHandler ProtocolDetected {
            add {
                ProtocolHandler current;
                ProtocolHandler previous;
                current = this.protocolDetected;
                do 
                {
                    previous = current;
                    ProtocolHandler combined;
                    combined = ((App.ProtocolHandler)(System.Delegate.Combine(previous, value)));
                    // CompareExchange stores the combined delegate only if the field still holds
                    // the value that was read; otherwise another thread changed it, and the loop
                    // retries with the new value.
                    current = System.Threading.Interlocked.CompareExchange(ref this.protocolDetected, combined, previous);
                }
                while ((current != previous));
            }
            remove {
                ProtocolHandler current;
                ProtocolHandler previous;
                current = this.protocolDetected;
                do 
                {
                    previous = current;
                    ProtocolHandler combined;
                    combined = ((App.ProtocolHandler)(System.Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.protocolDetected, combined, previous);
                }
                while ((current != previous));
            }
        }
        
        private void OnDataItemUpdated(object sender, System.EventArgs e) {
            byte[] received;
            received = this.dataItem.GetBytes();
            foreach (byte b in received) {
                this.buffer.Add(b);
            }
            this.ProcessBuffer();
        }
        
        private void ProcessBuffer() {
            if ((this.buffer.Count == 0)) 
            {
                return;
            }
            // Bytes before the first 16 are discarded; Remove deletes the first occurrence of that
            // value, which is the byte at index 0.
            for (
            ; (this.buffer[0] != 16); 
            ) {
                bool removed;
                removed = this.buffer.Remove(this.buffer[0]);
                if ((this.buffer.Count == 0)) {
                    return;
                }
            }
            // A lone 16 stays in the buffer until the next update supplies its second byte.
            if ((this.buffer.Count < 2)) {
                return;
            }
            if ((this.buffer[1] == 22)) 
            {
                this.inputFrameCount += 1;
                // Only the fourth frame with second byte 22, counted across all updates, selects
                // Input, while a second byte of 2 selects Output at once.
                if ((this.inputFrameCount > 3)) {
                    this.SetProtocol(App.ChannelMode.Input);
                }
            }
            else 
            {
                if ((this.buffer[1] == 2)) 
                {
                    this.SetProtocol(App.ChannelMode.Output);
                }
            }
            // The buffer is cleared after any examined frame, so later bytes from the same update
            // are dropped, as are frames with other second bytes.
            this.buffer.Clear();
        }

        private void SetProtocol(ChannelMode mode) {
            this.DetectedProtocol = mode;
            // A new EventHandler for the same instance and method compares equal to the subscribed
            // one, so this removes it.
            this.dataItem.Updated -= new System.EventHandler(this.OnDataItemUpdated);
            this.dataItem.Commit();
            if ((this.protocolDetected != null)) {
                this.protocolDetected(this.dataItem, mode);
            }
        }
        
        public void Release() {
            if ((this.dataItem != null)) {
                this.dataItem.Updated -= new System.EventHandler(this.OnDataItemUpdated);
                this.dataItem.Commit();
            }
        }
        
        private enum FrameCode {
            
            Code6 = 6,
            
            Code21 = 21,
            
            Code16 = 16,
            
            Code22 = 22,
            
            Code17 = 17,
            
            Code18 = 18,
            
            Code2 = 2,
        }
    }
}
