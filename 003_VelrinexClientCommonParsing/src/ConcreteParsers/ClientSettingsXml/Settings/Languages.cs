/*
 * Lists four language and country pairs, named language underscore country.
 */
namespace Velrinex.Client.Common.Parsing.ConcreteParsers.ClientSettingsXml.Settings;
public enum Languages
{
    German_Austria,
    English_USA,
    Hungarian_Hungary,
    Dutch_Netherlands,
}
