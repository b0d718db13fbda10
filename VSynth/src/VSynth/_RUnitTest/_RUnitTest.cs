/*
 * Holds a registration record of a name, a key and the machine on which it was accepted, and
 * stores it as an encrypted serialized blob. A key is valid when it equals a value derived by
 * hashing the product name, the given name, the product version and a fixed suffix. SetNameAndKey
 * records the machine only on success, and Test later requires both the same machine and a
 * still-valid key. _XmlRDataUnitTest exposes the record through info, which serializes and
 * encrypts on get and decrypts and deserializes on set.
 */
using System;
using System.Windows.Forms;
using Utilities;
using XmlClasses;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.IO;
using VSynth.Resources;

namespace VSynth._RUnitTest
{
    public class _RDataUnitTest
    {
        public string computername = string.Empty;
        public string name = string.Empty;
        public string key = string.Empty;

        public _RDataUnitTest()
        {
        }

        #region Use
        static public string GetKey(string name)
        {
            // Because the product version is part of the hashed string, a key derived under one
            // version does not match under another.
            string s = Application.ProductName;
            s += name;
            s += Application.ProductVersion;
            s += "_vs?2";
            string h = Hash.Md5String(s).Substring(0, 16);
            // Dashes are inserted from right to left so earlier positions stay valid:
            // abcdefghijklmnop becomes abcd-efgh-ijkl-mnop.
            return h.Insert(12, "-").Insert(8, "-").Insert(4, "-");
        }
        #endregion
        #region Intern
        static bool TestNameAndKey(string name, string key)
        {
            return GetKey(name) == key;
        }
        #endregion
        #region Extern
        public bool SetNameAndKey(string n, string k)
        {
            // The name is stored even when the key fails, but key and computer name change only on
            // success.
            name = n;
            bool b = TestNameAndKey(n, k);
            if (b)
            {
                key = k;
                computername = System.Environment.MachineName;
            }
            return b;
        }

        public bool Test()
        {
            // A record carried to another machine fails the first check even with a correct key.
            return (computername == System.Environment.MachineName) && TestNameAndKey(name, key);
        }
        #endregion Extern
    }

    public class _XmlRDataUnitTest
    {
        /// <summary>
        /// Starts as an empty record, so the info getter works before any data has been set.
        /// </summary>
        _RDataUnitTest _data = new _RDataUnitTest();

        #region Constructors
        public _XmlRDataUnitTest()
        {
        }
        #endregion

        /// <summary>
        /// Excluded from XML, so info is the only public read/write member left for XmlSerializer
        /// to write.
        /// </summary>
        [XmlIgnore] public _RDataUnitTest Data { get { return _data; } set { _data = value; } }

        #region Encryption
        void SetInitializeKeyAndVektor(SymmetricAlgorithm symetricAlgorithm)
        {
            //KEY
            byte[] keys = new byte[symetricAlgorithm.Key.Length];
            for (int i = 0; i < symetricAlgorithm.Key.Length; i++)
            {
                // Key and IV are filled from a fixed formula of the byte index, sized to the
                // algorithm's defaults, so getter and setter derive identical values.
                keys[i] = (byte)(40 - i);
            }
            symetricAlgorithm.Key = keys;
            //IV
            byte[] iv = new byte[symetricAlgorithm.IV.Length];
            for (int i = 0; i < symetricAlgorithm.IV.Length; i++)
            {
                iv[i] = (byte)(30 - i);
            }
            symetricAlgorithm.IV = iv;
        }

        public byte[] info
        {
            get
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // SymmetricAlgorithm.Create() returns the default algorithm, and both
                    // directions depend on obtaining the same one.
                    using (SymmetricAlgorithm symetricAlgorithm = SymmetricAlgorithm.Create())
                    {
                        SetInitializeKeyAndVektor(symetricAlgorithm);

                        // The CryptoStream is disposed before ms.ToArray runs, which writes the
                        // final padded block into ms.
                        using (CryptoStream cs = new CryptoStream(ms, symetricAlgorithm.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            byte[] bytesout = XmlSerialize.WriteAsBytes(new XmlSerializer(_data.GetType()), _data);
                            cs.Write(bytesout, 0, bytesout.Length);
                        }
                    }
                    return ms.ToArray();
                }
            }
            set
            {
                // A null value is ignored, and the current record is kept.
                if (value != null)
                {
                    using (MemoryStream ms = new MemoryStream(value))
                    {
                        using (SymmetricAlgorithm symetricAlgorithm = SymmetricAlgorithm.Create())
                        {
                            SetInitializeKeyAndVektor(symetricAlgorithm);

                            using (CryptoStream cs = new CryptoStream(ms, symetricAlgorithm.CreateDecryptor(), CryptoStreamMode.Read))
                            {
                                using (MemoryStream ds = new MemoryStream())
                                {
                                    byte[] buf = new byte[4096];
                                    int n;
                                    // Decrypted bytes are copied in 4096-byte chunks until a read
                                    // returns less than a full buffer.
                                    do
                                    {
                                        n = cs.Read(buf, 0, buf.Length);
                                        if (n > 0)
                                        {
                                            ds.Write(buf, 0, n);
                                        }
                                    } while (n >= buf.Length);
                                    // The collected bytes are deserialized into a new record that
                                    // replaces the current one.
                                    _data = XmlSerialize.CreateFromBytes<_RDataUnitTest>(ds.ToArray());
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion Encryption
    }
}
