/*
 * Implements the key contract over keylok calls. Every method locks the instance, resets, checks
 * presence and authorizes reading, and also writing for writes, before acting, so no call relies
 * on state left by another. With no key present, reads return null and writes silently do nothing.
 */
using System;

namespace SelvoRix
{
    public class KeyLok3Dongle : IDongle
    {
        public uint? ReadSerialNumber()
        {
            // DetectDongle shares one instance, so this lock keeps concurrent callers from
            // interleaving their reset and authorize sequences.
            lock (this)
            {
                keylok.Reset();
                if (keylok.IsPresent())
                {
                    keylok.AuthorizeRead();
                    return (uint)(keylok.ReadSerialNo());
                }
                return null;
            }
        }

        public void WriteRange(int register, UInt16[] data)
        {
            lock (this)
            {
                keylok.Reset();
                if (keylok.IsPresent())
                {
                    keylok.AuthorizeRead();
                    keylok.AuthorizeWrite();
                    // Words go to consecutive registers from register upward; for example, three
                    // words at register 5 fill 5, 6 and 7.
                    for (int i = 0; i < data.Length; ++i)
                    {
                        keylok.WriteRegister(register + i, data[i]);
                    }
                }
            }
        }

        public void Write(int register, UInt16 data)
        {
            lock (this)
            {
                keylok.Reset();
                if (keylok.IsPresent())
                {
                    keylok.AuthorizeRead();
                    keylok.AuthorizeWrite();
                    keylok.WriteRegister(register, data);
                }
            }
        }

        public UInt16? Read(int register)
        {
            lock (this)
            {
                keylok.Reset();
                if (keylok.IsPresent())
                {
                    keylok.AuthorizeRead();
                    return keylok.ReadRegister(register);
                }
                return null;
            }
        }

        public UInt16[] ReadRange(int register, int length)
        {
            lock (this)
            {
                keylok.Reset();
                // The array is allocated before the presence check but returned only when the key
                // is present, so callers get null rather than zeros when it is missing.
                UInt16[] data = new UInt16[length];
                if (keylok.IsPresent())
                {
                    keylok.AuthorizeRead();
                    for (int i = 0; i < length; ++i)
                    {
                        UInt16 datum = keylok.ReadRegister(register + i);
                        data[i] = datum;
                    }
                    return data;
                }
                return null;
            }
        }
    }
}
