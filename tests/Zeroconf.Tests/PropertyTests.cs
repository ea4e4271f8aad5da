namespace Zeroconf.Tests
{
    using System;
    using System.Text;
    using Xunit;

    /// <summary>Tests of <see cref="Property"/>.</summary>
    public class PropertyTests
    {
        /// <summary>Only the first '=' splits; no '=' gives no value, a trailing '=' an empty one.</summary>
        [Fact]
        public void ParseSplitsKeyFromValue()
        {
            Property split = Property.Parse(Encoding.ASCII.GetBytes("a=b=c"));
            Assert.Equal("a", split.Key);
            Assert.Equal("b=c", split.GetString());

            Property bare = Property.Parse(Encoding.ASCII.GetBytes("paper"));
            Assert.Equal("paper", bare.Key);
            Assert.Null(bare.Value);

            Property trail = Property.Parse(Encoding.ASCII.GetBytes("trail="));
            Assert.Equal("trail", trail.Key);
            Assert.NotNull(trail.Value);
            Assert.Empty(trail.Value);
        }

        /// <summary>Null, empty, keyless and non-ASCII items are refused.</summary>
        [Fact]
        public void ParseRefusesBadItems()
        {
            Assert.Throws<ArgumentNullException>(() => Property.Parse(null));
            Assert.Equal("no key", Assert.Throws<FormatException>(() => Property.Parse(new byte[0])).Message);
            Assert.Equal("no key", Assert.Throws<FormatException>(() => Property.Parse(Encoding.ASCII.GetBytes("=x"))).Message);
            Assert.Equal("key is not ASCII", Assert.Throws<FormatException>(() => Property.Parse(new byte[] { 0x6B, 0xE9, 0x3D, 0x76 })).Message);
        }

        /// <summary>The slice is copied, so later changes to the source leave the property alone.</summary>
        [Fact]
        public void ConstructorCopiesTheSlice()
        {
            byte[] source = Encoding.ASCII.GetBytes("xxvalxx");
            var property = new Property("k", source, 2, 3);
            source[3] = (byte)'!';
            Assert.Equal("val", property.GetString());
        }

        /// <summary>The value reads as UTF-8 by default, or in the encoding given; no value reads as null.</summary>
        [Fact]
        public void GetStringDecodesTheValue()
        {
            Assert.Null(Property.Parse(Encoding.ASCII.GetBytes("paper")).GetString());
            Assert.Equal("Café", new Property("k", Encoding.UTF8.GetBytes("Café")).GetString());
            Assert.Equal("Café", new Property("k", new byte[] { 0x43, 0x61, 0x66, 0xE9 }).GetString(Encoding.Latin1));
        }

        /// <summary>The DNS-SD form: bare key, key=value, or hex when the value is not UTF-8.</summary>
        [Fact]
        public void ToStringGivesTheDnsSdForm()
        {
            Assert.Equal("paper", new Property("paper").ToString());
            Assert.Equal("path=/printer", new Property("path", Encoding.UTF8.GetBytes("/printer")).ToString());
            Assert.Equal("k=[01-FF]", new Property("k", new byte[] { 0x01, 0xFF }).ToString());
        }
    }
}
