namespace Zeroconf
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>A key-value property as included in DNS-SD TXT records.</summary>
    /// <remarks>Spec: https://tools.ietf.org/html/draft-cheshire-dnsext-dns-sd-11#section-6 </remarks>
    public class Property
    {
        /// <summary>
        /// Exception fallbacks make decoding fail on non-ASCII bytes so Parse can report them.
        /// </summary>
        private static Encoding KeyEncoding { get; } = Encoding.GetEncoding("ASCII", EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
        private static Encoding DefaultValueEncoding { get; } = Encoding.UTF8;
        private static Encoding ThrowingUtf8Encoding { get; } = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false, throwOnInvalidBytes: true);

        /// <summary>Gets the property key, which should be at least 1 and no more than 9 characters long, and
        ///   consists only of printable ASCII characters (0x20 - 0x7e), not including equals (=).</summary>
        public string Key { get; }

        private byte[] value { get; }

        /// <summary>Gets the value, if any. It is recommended that this be a UTF-8 string but this is not required.
        ///   Pass to <code>Encoding.UTF8.GetString()</code> to convert to a string if you need to.</summary>
        public IReadOnlyCollection<byte> Value => (this.value == null) ? null : Array.AsReadOnly(this.value);

        /// <summary>Create a property with no value (meaning, the equals (=) sign must be omitted when included
        ///   in a TXT record.</summary>
        /// <param name="key">The key (see <seealso cref="Key"/>)</param>
        public Property(string key)
            : this(key, null)
        {
        }

        /// <summary>Create a property with some value, which may be zero-length.</summary>
        /// <param name="key">The key (see <seealso cref="Key"/>)</param>
        /// <param name="value">The value (see <seealso cref="Value"/>)</param>
        public Property(string key, byte[] value)
            : this(key, value, 0, value == null ? 0 : value.Length)
        {
        }

        /// <summary>Create a property with some value, which may be zero-length.</summary>
        /// <param name="key">The key (see <seealso cref="Key"/>)</param>
        /// <param name="value">The value (see <seealso cref="Value"/>)</param>
        public Property(string key, byte[] value, int valueOffset, int valueLength)
        {
            this.Key = key;
            if (value != null)
            {
                // The value is copied out of the caller's array, so later changes to that array do
                // not reach this property. A null value stays null, which marks a key with no '='
                // sign.
                this.value = new byte[valueLength];
                Buffer.BlockCopy(value, valueOffset, this.value, 0, valueLength);
            }
        }

        /// <summary>Parses a property in raw format (a single TXT record item: length prefix omitted) and extracts key and value.</summary>
        /// <param name="property">The property array.</param>
        /// <returns>An equivalent <see cref="Property"/> instance.</returns>
        public static Property Parse(byte[] property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            if (property.Length == 0)
            {
                throw new FormatException("no key");
            }

            int equals = Array.FindIndex(property, b => b == '=');
            // An item that starts with '=' has an empty key, which is rejected like an empty item.
            if (equals == 0)
            {
                throw new FormatException("no key");
            }

            string key;
            try
            {
                // Only the bytes before the first '=' form the key; with no '=' the whole item is
                // the key. A non-ASCII byte makes the strict decoder throw rather than substitute
                // '?'.
                key = KeyEncoding.GetString(property, 0, equals >= 0 ? equals : property.Length);
            }
            catch (DecoderFallbackException)
            {
                throw new FormatException("key is not ASCII");
            }

            if (equals < 0)
            {
                return new Property(key);
            }

            // Only the first '=' splits key from value, so later '=' bytes stay in the value. For
            // "a=b=c" (5 bytes, equals 1) the value is the 3 bytes "b=c". A trailing '=' gives an
            // empty, non-null value, which differs from having no value at all.
            return new Property(key, property, equals + 1, property.Length - (equals + 1));
        }

        /// <summary>Interprets the value as a string using UTF-8.</summary>
        /// <returns>The string value, or null if there is no value.</returns>
        public string GetString()
            => this.GetString(DefaultValueEncoding);

        /// <summary>Interprets the value as a string using the specified encoding.</summary>
        /// <param name="encoding">The encoding to use.</param>
        /// <returns>The string value, or null if there is no value.</returns>
        public string GetString(Encoding encoding)
            => (this.value == null) ? null : encoding.GetString(this.value);

        /// <summary>Writes a string representation of the property which resembles its DNS-SD format.</summary>
        /// <returns>A string representation of the property.</returns>
        public override string ToString()
        {
            // A missing value prints the bare key with no '=', matching how such a key appears in
            // the record.
            if (this.value == null)
            {
                return this.Key;
            }
            else
            {
                var str = new StringBuilder();
                str.Append(this.Key);
                str.Append('=');
                try
                {
                    // The throwing decoder makes invalid UTF-8 land in the catch below instead of
                    // coming out as replacement characters, so the hex fallback is shown only when
                    // the bytes are not valid text.
                    str.Append(this.GetString(ThrowingUtf8Encoding));
                }
                catch (DecoderFallbackException)
                {
                    str.Append('[');
                    // Each byte is printed as two hex digits joined by dashes, for example bytes
                    // 0x01, 0xFF give "[01-FF]".
                    str.Append(BitConverter.ToString(this.value));
                    str.Append(']');
                }

                return str.ToString();
            }
        }
    }
}
