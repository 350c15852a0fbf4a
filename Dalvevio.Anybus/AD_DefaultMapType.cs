/*
 * Holds an instance number, a PD_DirType direction, an element count and a starting element index
 * as one value, filled in by its constructor.
 */
using System;

namespace Dalvevio.Anybus
{
    public struct AD_DefaultMapType
    {
        public UInt16 iInstance;
        public PD_DirType eDir;
        /// <summary>
        /// As bytes, the element count and start index each range from 0 to 255.
        /// </summary>
        public Byte bNumElem;
        public Byte bElemStartIndex;

        public AD_DefaultMapType(UInt16 IInstance, PD_DirType EDir, Byte BNumElem, Byte BElemStartIndex)
        {
            iInstance = IInstance;
            eDir = EDir;
            bNumElem = BNumElem;
            bElemStartIndex = BElemStartIndex;
        }
    }
}
