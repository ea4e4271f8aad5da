namespace Zeroconf.Example
{
    using System;
    using System.Text;

    /// <summary>Parses each command-line argument as one TXT record item and prints what it holds.</summary>
    internal static class Program
    {
        /// <summary>Prints one line for each item: its DNS-SD form, its key and its value.</summary>
        /// <param name="args">The TXT items, each turned into bytes with UTF-8.</param>
        private static void Main(string[] args)
        {
            foreach (string item in args)
            {
                try
                {
                    Property property = Property.Parse(Encoding.UTF8.GetBytes(item));
                    string value = property.Value == null ? "no value" : "value: " + property.GetString();
                    Console.WriteLine($"{property}  key: {property.Key}  {value}");
                }
                catch (FormatException e)
                {
                    Console.WriteLine($"{item}  refused: {e.Message}");
                }
            }
        }
    }
}
