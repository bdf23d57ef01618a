/*
 * Immutable pairing of a country code with a name, both fixed at construction.
 */
namespace Garvotor.Sylania.PlayerSettings.Core.Domain
{
    public class Country
    {
        public string Code { get; private set; }
        public string Name { get; private set; }

        public Country(string code, string name)
        {
            Code = code;
            Name = name;
        }
    }
}
