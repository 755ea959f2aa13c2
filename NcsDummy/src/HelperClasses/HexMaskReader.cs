using System;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// Reads single Hex from stream characters based on multiple, non-synchronized masks
    /// <code>_hex, _hexmaskarray, _buffer</code>
    /// </summary>
    public class HexMaskReader
    {
        /// <summary>
        /// Match is returned only on the read that completes a mask; a completed match also resets
        /// the buffer, so the next read starts a fresh window.
        /// </summary>
        public enum States { NoMatch, Matching, Match };

        private Hex[] _hexmaskarray;
        private Hex _buffer;
        private int _buffer_depth;

        private Hex _hex = new Hex("00");
        public Hex Hex
        { get { return (Hex)_hex.Clone(); } }

        private HexMaskReader() { }

        /// <summary>
        /// Constructs a HexMaskReader instance based on multiple masks. If the Hex start is of length 0 
        /// or if the mask is null or empty, an exception will occur.
        /// </summary>
        /// <param name="hexmaskarray">Array of Hex instances.</param>
        public HexMaskReader(Hex[] hexmaskarray)
        {
            if (hexmaskarray == null || hexmaskarray.Length == 0)
            { throw new Exception("HexMaskReader masks cannot be null or empty."); }
            _hexmaskarray = hexmaskarray;
            if (_hexmaskarray[0].Length == 0)
            { throw new Exception("HexMaskReader must contain at least one character."); }     

            // The buffer is as long as the longest mask, so every mask can be compared against the
            // newest bytes at once.
            _buffer = new Hex(new int[this.MaxLength]);
            // A depth of -1 marks an empty buffer; the next Read clears the last match before
            // buffering again.
            _buffer_depth = -1;
        }

        /// <summary>
        /// Constructs a HexMaskReader instance based on multiple masks. If the Hex start is of length 0 
        /// or if the mask is null or empty, an exception will occur.
        /// </summary>
        /// <param name="hexmaskstringarray">Array of Hex strings.</param>
        public HexMaskReader(string[] hexmaskstringarray)
        {
            if (hexmaskstringarray == null || hexmaskstringarray.Length == 0)
            { throw new Exception("HexMaskReader masks cannot be null or empty."); }
            _hexmaskarray = new Hex[hexmaskstringarray.Length];
            for (int i = 0; i < hexmaskstringarray.Length; i++ )
            { _hexmaskarray[i] = new Hex(hexmaskstringarray[i]); }
            if (_hexmaskarray[0].Length == 0)
            { throw new Exception("HexMaskReader must contain at least one character."); }
     
            _buffer = new Hex(new int[this.MaxLength]);
            _buffer_depth = -1;
        }

        /// <summary>
        /// Reads a new Hex character from stream. If a new match is completed, the Hex can be retrieved with the 'Hex' property.
        /// The 'Hex' property can only be retrieved as long as the buffer is not filled up with new characters.
        /// </summary>
        /// <param name="hexint">Int value based on position of character in ASCII table</param>
        /// <returns>State.NoMatch when no mask is matched, state.Match when a new Hex is available.</returns>
        public States Read(int hexint)
        {
            if (_buffer.Length == 0 || _hexmaskarray == null ||_hexmaskarray.Length == 0 || _hexmaskarray[0].Length == 0)
            { throw new Exception("HexMaskReader not properly initialized. Cannot process read character."); }

            // The previous match is cleared only on the first read after a reset, so Hex stays
            // readable until new input arrives.
            if (_buffer_depth == -1)
            { _hex.Reset(); }
            // Depth stops at the buffer length minus one; after that each push drops the oldest
            // byte.
            if (_buffer_depth < _buffer.Length - 1)
            { _buffer_depth++; }
            PushBuffer(hexint);

            foreach (Hex mask in _hexmaskarray)
            {            
                //if the mask is longer than the buffer we need to buffer more characters
                if (mask.Length <= _buffer_depth + 1)
                {
                    bool match = true;

                    // Masks are compared right-aligned: mask index Length-1-i is checked against
                    // buffer index Length-1-i, so the last mask byte meets the newest byte.
                    for (int i = 0; i < mask.Length; i++)
                    {
                        //no need to check wildcard characters
                        if (mask.HexIntArray[mask.Length - 1 - i] != 256)
                        {
                            //Check if int values of character and mask correspond to each other
                            //If they do, we have a potential match, because we need to check the next mask byte too
                            //If they do not, we do not have a match at all
                            //'<' requires a smaller value, '>' a larger value, '~' a different non-zero value, '!' a different value
                            if ((mask.HexIntArray[mask.Length - 1 - i] >= -1024 && mask.HexIntArray[mask.Length - 1 - i] < -768
                                && mask.HexIntArray[mask.Length - 1 - i] * -1 - 1 - 256 - 256 - 256 <= _buffer.HexIntArray[_buffer.Length - 1 - i]) ||
                                (mask.HexIntArray[mask.Length - 1 - i] >= -768 && mask.HexIntArray[mask.Length - 1 - i] < -512
                                && mask.HexIntArray[mask.Length - 1 - i] * -1 - 1 - 256 - 256 >= _buffer.HexIntArray[_buffer.Length - 1 - i]) ||
                                (mask.HexIntArray[mask.Length - 1 - i] >= -512 && mask.HexIntArray[mask.Length - 1 - i] < -256
                                && (mask.HexIntArray[mask.Length - 1 - i] * -1 - 1 - 256 == _buffer.HexIntArray[_buffer.Length - 1 - i] || _buffer.HexIntArray[_buffer.Length - 1 - i] == 0)) ||
                                (mask.HexIntArray[mask.Length - 1 - i] >= -256 && mask.HexIntArray[mask.Length - 1 - i] < 0
                                && mask.HexIntArray[mask.Length - 1 - i] * -1 - 1 == _buffer.HexIntArray[_buffer.Length - 1 - i]) ||
                                (mask.HexIntArray[mask.Length - 1 - i] >= 0 
                                && mask.HexIntArray[mask.Length - 1 - i] != _buffer.HexIntArray[_buffer.Length - 1 - i]) )
                            { match = false; break; }
                        }
                    }

                    // The first mask in array order that matches wins; later masks are not tested
                    // on this read.
                    if (match)
                    {
                        // Only the bytes covered by the winning mask are copied, so Hex has that
                        // mask's length rather than the buffer's.
                        _hex = new Hex(new int[mask.Length]);
                        for (int i = 0; i < _hex.Length; i++)
                        { _hex.HexIntArray[_hex.Length - 1 - i] = _buffer.HexIntArray[_buffer.Length - 1 - i]; }
               
                        // Resetting after a match means overlapping matches are not found; reading
                        // resumes with an empty window.
                        this.Reset();
                        return States.Match;
                    }
                }
            }

            return States.NoMatch;
        }

        /// <summary>
        /// Resets the internal buffer for new reads.
        /// </summary>
        public void Reset()
        {
            _buffer_depth = -1;
        }

        /// <summary>
        /// Property that returns true if the buffer is available for new reads.
        /// </summary>
        public bool IsReset
        {
            get { return _buffer_depth == -1; }
        }

        /// <summary>
        /// This is recomputed on every access. It is used once per constructor to size the buffer.
        /// </summary>
        public int MaxLength
        {
            get
            {
                int length = 0;
                foreach (Hex hex in _hexmaskarray)
                { if (hex.Length > length) { length = hex.Length; } }
                return length;
            }
        }

        /// <summary>
        /// Helper function that adds a new int char to the front of the buffer and moves the other characters further to the back.
        /// </summary>
        /// <param name="hexint">new int character</param>
        private void PushBuffer(int hexint)
        {
            // The buffer shifts left and the newest byte goes last, giving a sliding window of the
            // most recent MaxLength bytes.
            for (int i = 0; i < _buffer.Length - 1; i++)
            { _buffer.HexIntArray[i] = _buffer.HexIntArray[i + 1]; }
            _buffer.HexIntArray[_buffer.Length - 1] = hexint;
        }
    }
}
