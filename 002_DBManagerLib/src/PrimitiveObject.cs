/*
 * Holds one field of each primitive, enum and common value type so that a storage round trip can
 * be checked against known values. InitializeTestData fills the fields with range extremes and
 * returns the same instance, so new PrimitiveObject().InitializeTestData() works as one
 * expression. ToString lists every instance field through ReflectionUtil.DumpObject, one "type :
 * name = value" line per field.
 */
using System;

namespace DBManagerLib
{

    public class PrimitiveObject
    {

        public DateTime datetime;
        public TimeSpan timespan;
        public TestByteEnum maxByteEnum, minByteEnum;
        public TestSByteEnum maxSByteEnum, minSByteEnum;
        public TestUShortEnum maxUShortEnum, minUShortEnum;
        public TestShortEnum maxShortEnum, minShortEnum;
        public TestUIntEnum maxUIntEnum, minUintEnum;
        public TestIntEnum maxIntEnum, minIntEnum;
        public TestULongEnum maxUlongEnum, minUlongEnum;
        public TestLongEnum maxLongEnum, minLongEnum;
        public sbyte bigS8, smallS8;
        public short bigShort, smallShort;
        public int bigInt, smallInt;
        public long bigLong, smallLong;
        public Single smallFloat, bigFloat;
        public Double smallDouble, bigDouble;

        /// <summary>
        /// short, int and long are the same types as Int16, Int32 and Int64, and UInt16/32/64 are
        /// the same as ushort, uint and ulong. These later fields therefore receive the same
        /// extremes as the earlier pairs, only under different names.
        /// </summary>
        public Int16 bigS16, smallS16;
        public Int32 bigS32, smallS32;
        public Int64 bigS64, smallS64;
        public Byte bigU8, smallU8;
        public UInt16 bigUShort, smallUShort;
        public UInt32 bigUInt, smallUInt;
        public UInt64 bigULong, smallULong;
        public UInt16 bigU16, smallU16;
        public UInt32 bigU32, smallU32;
        public UInt64 bigU64, smallU64;

        public Char character;
        public String someString;
        public bool boolean1;
        public bool boolean2;

        /// <summary>
        /// Leaves every field at its default (zero, false, a null string, DateTime.MinValue), so
        /// the test values exist only after InitializeTestData runs.
        /// </summary>
        public PrimitiveObject()
        {

        }

        public PrimitiveObject InitializeTestData()
        {
            maxByteEnum = TestByteEnum.MAX;
            minByteEnum = TestByteEnum.MIN;
            maxSByteEnum = TestSByteEnum.MAX;
            minSByteEnum = TestSByteEnum.MIN;
            maxUShortEnum = TestUShortEnum.MAX;
            minUShortEnum = TestUShortEnum.MIN;
            maxShortEnum = TestShortEnum.MAX;
            minShortEnum = TestShortEnum.MIN;
            maxUIntEnum = TestUIntEnum.MAX;
            minUintEnum = TestUIntEnum.MIN;
            maxIntEnum = TestIntEnum.MAX;
            minIntEnum = TestIntEnum.MIN;
            maxUlongEnum = TestULongEnum.MAX;
            minUlongEnum = TestULongEnum.MIN;
            maxLongEnum = TestLongEnum.MAX;
            minLongEnum = TestLongEnum.MIN;
            datetime = DateTime.MinValue;
            timespan = new TimeSpan(1, 0, 0);
            character = 'A';
            someString = "data!";
            boolean1 = false;
            boolean2 = true;
            // Each signed pair holds the type's maximum and minimum, for example 127 and -128 for
            // sbyte, while each unsigned pair holds the maximum and 0.
            bigS8 = 127;
            smallS8 = -128;
            bigShort = 32767;
            smallShort = -32768;
            bigInt = int.MaxValue;
            smallInt = int.MinValue;
            bigLong = long.MaxValue;
            smallLong = long.MinValue;
            // float.MinValue and double.MinValue are the most negative finite values, not the
            // smallest positive ones, so the "small" floating fields hold large negative
            // magnitudes.
            smallFloat = float.MinValue;
            bigFloat = float.MaxValue;
            smallDouble = double.MinValue;
            bigDouble = double.MaxValue;
            bigS16 = 32767;
            smallS16 = -32768;
            bigS32 = int.MaxValue;
            smallS32 = int.MinValue;
            bigS64 = long.MaxValue;
            smallS64 = long.MinValue;
            bigU8 = 255;
            smallU8 = 0;
            smallUShort = 0;
            bigUShort = 65535;
            smallUInt = 0;
            bigUInt = uint.MaxValue;
            smallULong = 0;
            bigULong = ulong.MaxValue;
            bigU16 = 65535;
            smallU16 = 0;
            bigU32 = uint.MaxValue;
            smallU32 = 0;
            bigU64 = ulong.MaxValue;
            smallU64 = 0;

            return this;
        }

        public override string ToString()
        {
            // Public and non-public instance fields are both dumped. The result is the base
            // ToString, which is the type name, followed by a newline and one line per field.
            return base.ToString() + "\n" + ReflectionUtil.DumpObject(this, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        }
    }

}
