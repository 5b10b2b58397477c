/*
 * Builds one in-memory catalogue of cCurrency objects and serves it through a list property and a
 * lookup by code. The static constructor fills the private list in a fixed order the first time
 * the class is used, so Items and GetCurrency always see the whole list. GetCurrency walks that
 * same list from front to back and returns the first entry whose ISOCode equals the given string,
 * or null when none does. No copy is made anywhere: the list that Items hands out is the object
 * GetCurrency searches, so callers and the lookup share all state.
 */
using System.Collections.Generic;

namespace Velrinex.Types
{
    /// <summary>
    /// The class is abstract and every member is static, so it is never instantiated; callers reach
    /// the catalogue only through the type name. A derived class would add nothing, because there
    /// is no instance state to inherit.
    /// </summary>
    public abstract class cCurrencies
    {
        /// <summary>
        /// The one shared store behind both public members. It is assigned only in the static
        /// constructor, and its element order is exactly the order of the Add calls below, which is
        /// also the order of the results from Items and of the GetCurrency scan. It is not
        /// readonly, so any new code in this class that reassigns it would silently swap the
        /// catalogue for every caller.
        /// </summary>
        private static List<cCurrency> _Items;

        /// <summary>
        /// The runtime runs this once, before the first access to Items or GetCurrency, and blocks
        /// other threads until it finishes, so no caller sees a half-filled list. If any cCurrency
        /// constructor call here throws, type initialization fails and every later use of the class
        /// throws TypeInitializationException, so new entries must be valid for that constructor.
        /// </summary>
        static cCurrencies()
        {
            // The list must exist before the first Add; it starts empty and grows its capacity as
            // entries are appended.
            _Items = new List<cCurrency>();
            // Each entry passes four arguments: a short upper-case code, a longer name, a symbol
            // string and a boolean flag. The entries in this first block come before all the
            // others, so GetCurrency reaches them in the fewest comparisons.
            _Items.Add(new cCurrency("DYP"
                                   , "Dyhal Yep"
                                   , "د"
                                   , false));
            _Items.Add(new cCurrency("FRA"
                                   , "Fralion"
                                   , "ɱ"
                                   , false));
            _Items.Add(new cCurrency("FRL"
                                   , "Frikle"
                                   , "ʠ"
                                   , false));
            _Items.Add(new cCurrency("GRM"
                                   , "Grimm"
                                   , "ɴ"
                                   , false));
            _Items.Add(new cCurrency("KAR"
                                   , "Karro"
                                   , "ʌ"
                                   , false));
            _Items.Add(new cCurrency("SCH"
                                   , "Schling"
                                   , "ʒ"
                                   , false));
            _Items.Add(new cCurrency("STL"
                                   , "Stalm"
                                   , "Ʝ"
                                   , false));
            _Items.Add(new cCurrency("VRN"
                                   , "Varn"
                                   , "ʋ"
                                   , false));
            _Items.Add(new cCurrency("ZEM"
                                   , "Zempy"
                                   , "Ʒ"
                                   , false));
            // This is the only entry that passes true as the fourth argument; every other entry
            // passes false. Any test of that flag, wherever cCurrency exposes it, therefore picks
            // out just this one entry. Its code is two characters long while the other codes have
            // three, so code strings here are not fixed-length and callers should not assume a
            // length.
            _Items.Add(new cCurrency("TU"
                                   , "Token Units"
                                   , "Mү"
                                   , true));

            // From here the list is not sorted by code (HUF comes before HTG, KRW before KMF), and
            // the blank lines only group the source. Items returns the entries in this insertion
            // order, so a caller that needs alphabetical order must sort a copy itself rather than
            // sort the shared list.
            _Items.Add(new cCurrency("AED"
                                   , "UAE dirham"
                                   , "د.إ"
                                   , false));
            _Items.Add(new cCurrency("AFN"
                                   , "Afghan afghani"
                                   , "؋"
                                   , false));
            _Items.Add(new cCurrency("AMD"
                                   , "Armenian dram"
                                   , "֏"
                                   , false));
            // The symbol here is the same as the one given for AWG further down. Symbols in this
            // table are not unique, so a symbol alone cannot identify an entry, and any lookup has
            // to go through the code.
            _Items.Add(new cCurrency("ANG"
                                   , "Netherlands Antillean guilder"
                                   , "ƒ"
                                   , false));
            _Items.Add(new cCurrency("CDF"
                                   , "Congolese franc"
                                   , "FC"
                                   , false));
            _Items.Add(new cCurrency("DOP"
                                   , "Dominican peso"
                                   , "RD$"
                                   , false));

            // Tracing GetCurrency("HKD"): the loop compares every entry added before this one,
            // finds no match, then matches here and stops, so the result is this object and no
            // later entry is examined.
            _Items.Add(new cCurrency("HKD"
                                   , "Hong Kong dollar"
                                   , "HK$"
                                   , false));
            _Items.Add(new cCurrency("HUF"
                                   , "Hungarian forint"
                                   , "Ft"
                                   , false));
            _Items.Add(new cCurrency("HTG"
                                   , "Haitian gourde"
                                   , "G"
                                   , false));
            _Items.Add(new cCurrency("ILS"
                                   , "Israeli new shekel"
                                   , "₪"
                                   , false));
            _Items.Add(new cCurrency("IQD"
                                   , "Iraqi dinar"
                                   , "ع.د"
                                   , false));
            // IRR and YER pass the same symbol string, which is one more case where two different
            // codes share a symbol.
            _Items.Add(new cCurrency("IRR"
                                   , "Iranian rial"
                                   , "﷼"
                                   , false));
            _Items.Add(new cCurrency("ISK"
                                   , "Icelandic króna"
                                   , "kr"
                                   , false));
            _Items.Add(new cCurrency("ITL"
                                   , "Italian lira"
                                   , "₤"
                                   , false));
            _Items.Add(new cCurrency("JEP"
                                   , "Jersey pound"
                                   , "L"
                                   , false));
            _Items.Add(new cCurrency("JMD"
                                   , "Jamaican dollar"
                                   , "J$"
                                   , false));
            _Items.Add(new cCurrency("JOD"
                                   , "Jordanian dinar"
                                   , "د.ا"
                                   , false));
            _Items.Add(new cCurrency("KES"
                                   , "Kenyan shilling"
                                   , "KSh"
                                   , false));
            _Items.Add(new cCurrency("KGS"
                                   , "Kyrgyzstani som"
                                   , "сом"
                                   , false));
            _Items.Add(new cCurrency("KRW"
                                   , "South Korean won"
                                   , "₩"
                                   , false));
            _Items.Add(new cCurrency("KMF"
                                   , "Comorian franc"
                                   , "CF"
                                   , false));
            _Items.Add(new cCurrency("KHR"
                                   , "Cambodian riel"
                                   , "៛"
                                   , false));
            // KPW passes the same symbol as KRW a few entries earlier. Code that shows only
            // symbols cannot tell these two apart, so display or parsing that must be unambiguous
            // needs the code as well.
            _Items.Add(new cCurrency("KPW"
                                   , "North Korean won"
                                   , "₩"
                                   , false));
            _Items.Add(new cCurrency("KWD"
                                   , "Kuwaiti dinar"
                                   , "د.ك"
                                   , false));
            _Items.Add(new cCurrency("KYD"
                                   , "Cayman Islands dollar"
                                   , "CI$"
                                   , false));
            _Items.Add(new cCurrency("KZT"
                                   , "Kazakhstani tenge"
                                   , "〒"
                                   , false));
            _Items.Add(new cCurrency("LAK"
                                   , "Lao kip"
                                   , "₭"
                                   , false));
            _Items.Add(new cCurrency("LBP"
                                   , "Lebanese pound"
                                   , "ل.ل"
                                   , false));
            // LKR and MUR both pass "Rs", and NPR and PKR share a symbol too, so similar-looking
            // symbols here map to more than one code.
            _Items.Add(new cCurrency("LKR"
                                   , "Sri Lankan rupee"
                                   , "Rs"
                                   , false));
            _Items.Add(new cCurrency("LRD"
                                   , "Liberian dollar"
                                   , "L$"
                                   , false));
            _Items.Add(new cCurrency("MAD"
                                   , "Moroccan dirham"
                                   , "د.م."
                                   , false));
            _Items.Add(new cCurrency("MZN"
                                   , "Mozambican metical"
                                   , "MT"
                                   , false));
            _Items.Add(new cCurrency("MXN"
                                   , "Mexican peso"
                                   , "Mex$"
                                   , false));
            _Items.Add(new cCurrency("MMK"
                                   , "Burmese kyat"
                                   , "Ks"
                                   , false));
            // MAK is added before MKD and passes the same name and symbol. Only the first argument
            // differs between the two entries, so a search by name or symbol would hit MAK first.
            _Items.Add(new cCurrency("MAK"
                                   , "Macedonian denar"
                                   , "ден"
                                   , false));
            _Items.Add(new cCurrency("MGA"
                                   , "Malagasy ariary"
                                   , "Ar"
                                   , false));
            // GetCurrency matches on ISOCode alone, so this entry and MAK stay separately
            // reachable only while their ISOCode values differ; with equal values the earlier
            // entry, MAK, would always be returned and this one never.
            _Items.Add(new cCurrency("MKD"
                                   , "Macedonian denar"
                                   , "ден"
                                   , false));
            _Items.Add(new cCurrency("MNT"
                                   , "Mongolian tögrög"
                                   , "₮"
                                   , false));
            _Items.Add(new cCurrency("MOP"
                                   , "Macanese pataca"
                                   , "MOP$"
                                   , false));
            _Items.Add(new cCurrency("MRU"
                                   , "Mauritanian ouguiya"
                                   , "UM"
                                   , false));
            _Items.Add(new cCurrency("MUR"
                                   , "Mauritian rupee"
                                   , "Rs"
                                   , false));
            _Items.Add(new cCurrency("MVR"
                                   , "Maldivian rufiyaa"
                                   , ".ރ"
                                   , false));
            _Items.Add(new cCurrency("MWK"
                                   , "Malawian kwacha"
                                   , "MK"
                                   , false));
            _Items.Add(new cCurrency("MYR"
                                   , "Malaysian ringgit"
                                   , "RM"
                                   , false));
            _Items.Add(new cCurrency("NAD"
                                   , "Namibian dollar"
                                   , "N$"
                                   , false));
            _Items.Add(new cCurrency("NGN"
                                   , "Nigerian naira"
                                   , "₦"
                                   , false));
            _Items.Add(new cCurrency("NIO"
                                   , "Nicaraguan córdoba"
                                   , "C$"
                                   , false));
            _Items.Add(new cCurrency("NOK"
                                   , "Norwegian krone"
                                   , "kr"
                                   , false));
            _Items.Add(new cCurrency("NPR"
                                   , "Nepalese rupee"
                                   , "₨"
                                   , false));
            _Items.Add(new cCurrency("NZD"
                                   , "New Zealand dollar"
                                   , "NZ$"
                                   , false));
            _Items.Add(new cCurrency("OMR"
                                   , "Omani rial"
                                   , "ر.ع."
                                   , false));
            _Items.Add(new cCurrency("PAB"
                                   , "Panamanian balboa"
                                   , "B/."
                                   , false));
            // The symbol passed for PEN is the same text as its code, so formatting that prints
            // both code and symbol would show the same three letters twice.
            _Items.Add(new cCurrency("PEN"
                                   , "Peruvian sol"
                                   , "PEN"
                                   , false));
            _Items.Add(new cCurrency("PGK"
                                   , "Papua New Guinean kina"
                                   , "K"
                                   , false));
            _Items.Add(new cCurrency("PHP"
                                   , "Philippine peso"
                                   , "₱"
                                   , false));
            _Items.Add(new cCurrency("PYG"
                                   , "Paraguayan guaraní"
                                   , "₲"
                                   , false));

            // This block starts with PKR right after PYG, which again shows the list keeps
            // insertion order and not alphabetical order.
            _Items.Add(new cCurrency("PKR"
                                   , "Pakistani rupee"
                                   , "₨"
                                   , false));
            _Items.Add(new cCurrency("PLN"
                                   , "Polish zloty"
                                   , "zł"
                                   , false));
            _Items.Add(new cCurrency("QAR"
                                   , "Qatari riyal"
                                   , "QR"
                                   , false));
            _Items.Add(new cCurrency("RSD"
                                   , "Serbian dinar"
                                   , "РСД"
                                   , false));
            _Items.Add(new cCurrency("RWF"
                                   , "Rwandan franc"
                                   , "RF"
                                   , false));
            _Items.Add(new cCurrency("SAR"
                                   , "Saudi riyal"
                                   , "ر.س"
                                   , false));
            _Items.Add(new cCurrency("SBD"
                                   , "Solomon Islands dollar"
                                   , "SI$"
                                   , false));
            _Items.Add(new cCurrency("SCR"
                                   , "Seychellois rupee"
                                   , "SR"
                                   , false));
            _Items.Add(new cCurrency("SDG"
                                   , "Sudanese pound"
                                   , "S$"
                                   , false));
            // SGD passes "S$", the same string already used for SDG just above, so a reverse
            // lookup from "S$" would have two candidates.
            _Items.Add(new cCurrency("SGD"
                                   , "Singapore dollar"
                                   , "S$"
                                   , false));
            _Items.Add(new cCurrency("SHP"
                                   , "Saint Helena pound"
                                   , "£"
                                   , false));
            _Items.Add(new cCurrency("SSP"
                                   , "South Sudanese pound"
                                   , "SS£"
                                   , false));
            _Items.Add(new cCurrency("STD"
                                   , "São Tomé and Príncipe dobra"
                                   , "Db"
                                   , false));
            _Items.Add(new cCurrency("SOS"
                                   , "Somali shilling"
                                   , "Sh"
                                   , false));
            _Items.Add(new cCurrency("SRD"
                                   , "Surinamese dollar"
                                   , "SR$"
                                   , false));
            _Items.Add(new cCurrency("SYP"
                                   , "Syrian pound"
                                   , "S£"
                                   , false));
            _Items.Add(new cCurrency("SZL"
                                   , "Swazi lilangeni"
                                   , "L"
                                   , false));
            _Items.Add(new cCurrency("THB"
                                   , "Thai baht"
                                   , "฿"
                                   , false));
            _Items.Add(new cCurrency("TJS"
                                   , "Tajikistani somoni"
                                   , "SM"
                                   , false));
            _Items.Add(new cCurrency("TMT"
                                   , "Turkmenistan manat"
                                   , "m"
                                   , false));
            _Items.Add(new cCurrency("TND"
                                   , "Tunisian dinar"
                                   , "د.ت"
                                   , false));
            _Items.Add(new cCurrency("TTD"
                                   , "Trinidad and Tobago dollar"
                                   , "TT$"
                                   , false));
            _Items.Add(new cCurrency("TZS"
                                   , "Tanzanian shilling"
                                   , "TSh"
                                   , false));
            _Items.Add(new cCurrency("UGX"
                                   , "Ugandan shilling"
                                   , "USh"
                                   , false));
            _Items.Add(new cCurrency("UYU"
                                   , "Uruguayan peso"
                                   , "$U"
                                   , false));
            _Items.Add(new cCurrency("UZS"
                                   , "Uzbekistani som"
                                   , "so'm"
                                   , false));
            _Items.Add(new cCurrency("VES"
                                   , "Venezuelan bolívar soberano"
                                   , "Bs.S"
                                   , false));
            _Items.Add(new cCurrency("VND"
                                   , "Vietnamese đồng"
                                   , "₫"
                                   , false));
            _Items.Add(new cCurrency("VUV"
                                   , "Vanuatu vatu"
                                   , "VT"
                                   , false));
            // WST and XCD both pass a bare "$", as do several entries in the last block; "$" is
            // the most widely shared symbol in this table.
            _Items.Add(new cCurrency("WST"
                                   , "Samoan tala"
                                   , "$"
                                   , false));
            _Items.Add(new cCurrency("XAF"
                                   , "Central African CFA franc"
                                   , "Fr"
                                   , false));
            _Items.Add(new cCurrency("XCD"
                                   , "Eastern Caribbean dollar"
                                   , "$"
                                   , false));
            _Items.Add(new cCurrency("XOF"
                                   , "West African CFA franc"
                                   , "Fr"
                                   , false));
            _Items.Add(new cCurrency("XPF"
                                   , "CFP franc"
                                   , "₣"
                                   , false));
            _Items.Add(new cCurrency("YER"
                                   , "Yemeni rial"
                                   , "﷼"
                                   , false));

            // The code "ALL" is an ordinary code string here. GetCurrency("ALL") returns this
            // single entry and not the whole list; Items is the only way to get every entry.
            _Items.Add(new cCurrency("ALL"
                                   , "Albanian lek"
                                   , "L"
                                   , false));
            _Items.Add(new cCurrency("AON"
                                   , "Angolan new kwanza"
                                   , "Kz"
                                   , false));
            // The name and symbol of this entry are kept exactly as written; GetCurrency treats it
            // like any other entry and returns it for the code "AMP".
            _Items.Add(new cCurrency("AMP"
                                   , "Ampere"
                                   , "A"
                                   , false));
            _Items.Add(new cCurrency("ARS"
                                   , "Argentine peso"
                                   , "$"
                                   , false));
            _Items.Add(new cCurrency("AUD"
                                   , "Australian dollar"
                                   , "A$"
                                   , false));
            _Items.Add(new cCurrency("AWG"
                                   , "Aruban florin"
                                   , "ƒ"
                                   , false));
            _Items.Add(new cCurrency("AZN"
                                   , "Azerbaijani manat"
                                   , "₼"
                                   , false));
            _Items.Add(new cCurrency("BAM"
                                   , "Bosnia and Herzegovina convertible mark"
                                   , "KM"
                                   , false));
            _Items.Add(new cCurrency("BBD"
                                   , "Barbadian dollar"
                                   , "Bds$"
                                   , false));
            _Items.Add(new cCurrency("BDT"
                                   , "Bangladeshi taka"
                                   , "৳"
                                   , false));
            _Items.Add(new cCurrency("BGN"
                                   , "Bulgarian lev"
                                   , "лв"
                                   , false));
            _Items.Add(new cCurrency("BHD"
                                   , "Bahraini dinar"
                                   , ".د.ب"
                                   , false));
            _Items.Add(new cCurrency("BIF"
                                   , "Burundian franc"
                                   , "Fr"
                                   , false));
            _Items.Add(new cCurrency("BMD"
                                   , "Bermudian dollar"
                                   , "BD$"
                                   , false));
            _Items.Add(new cCurrency("BND"
                                   , "Brunei dollar"
                                   , "B$"
                                   , false));
            _Items.Add(new cCurrency("BOB"
                                   , "Bolivian boliviano"
                                   , "Bs."
                                   , false));
            _Items.Add(new cCurrency("BRL"
                                   , "Brazilian real"
                                   , "R$"
                                   , false));
            _Items.Add(new cCurrency("BSD"
                                   , "Bahamian dollar"
                                   , "B$"
                                   , false));
            _Items.Add(new cCurrency("BTN"
                                   , "Bhutanese ngultrum"
                                   , "Nu."
                                   , false));
            _Items.Add(new cCurrency("BWP"
                                   , "Botswana pula"
                                   , "P"
                                   , false));
            _Items.Add(new cCurrency("BZD"
                                   , "Belize dollar"
                                   , "BZ$"
                                   , false));
            // CAD, CLP and CVE all pass "$" as well, so in this last block alone "$" appears for
            // several codes, alongside ARS earlier in the block.
            _Items.Add(new cCurrency("CAD"
                                   , "Canadian dollar"
                                   , "$"
                                   , false));
            _Items.Add(new cCurrency("CHF"
                                   , "Swiss franc"
                                   , "Fr"
                                   , false));
            _Items.Add(new cCurrency("CLP"
                                   , "Chilean peso"
                                   , "$"
                                   , false));
            _Items.Add(new cCurrency("CNY"
                                   , "Chinese yuan"
                                   , "¥"
                                   , false));
            _Items.Add(new cCurrency("COP"
                                   , "Colombian peso"
                                   , "Col$"
                                   , false));
            _Items.Add(new cCurrency("CRC"
                                   , "Costa Rican colón"
                                   , "₡"
                                   , false));
            _Items.Add(new cCurrency("CUP"
                                   , "Cuban peso"
                                   , "₱"
                                   , false));
            _Items.Add(new cCurrency("CVE"
                                   , "Cape Verdean escudo"
                                   , "$"
                                   , false));
            _Items.Add(new cCurrency("CZK"
                                   , "Czech koruna"
                                   , "Kč"
                                   , false));
            _Items.Add(new cCurrency("DJF"
                                   , "Djiboutian franc"
                                   , "Fdj"
                                   , false));
            _Items.Add(new cCurrency("DKK"
                                   , "Danish krone"
                                   , "kr"
                                   , false));
            _Items.Add(new cCurrency("DZD"
                                   , "Algerian dinar"
                                   , "د.ج"
                                   , false));
            // EGP passes "£", the same string as SHP and GBP, so a "£" symbol cannot be traced
            // back to one code.
            _Items.Add(new cCurrency("EGP"
                                   , "Egyptian pound"
                                   , "£"
                                   , false));
            _Items.Add(new cCurrency("ERN"
                                   , "Eritrean nakfa"
                                   , "Nfk"
                                   , false));
            _Items.Add(new cCurrency("ETB"
                                   , "Ethiopian birr"
                                   , "Br"
                                   , false));
            // GetCurrency("EUR") has to walk past every entry in the earlier blocks before it
            // reaches this one, because the scan runs in list order and the entry sits near the
            // end.
            _Items.Add(new cCurrency("EUR"
                                   , "Euro"
                                   , "€"
                                   , false));
            _Items.Add(new cCurrency("FJD"
                                   , "Fijian dollar"
                                   , "FJ$"
                                   , false));
            _Items.Add(new cCurrency("FKP"
                                   , "Falkland Islands pound"
                                   , "FK£"
                                   , false));
            _Items.Add(new cCurrency("FOK"
                                   , "Faroese króna"
                                   , "kr"
                                   , false));
            _Items.Add(new cCurrency("GBP"
                                   , "Pound sterling"
                                   , "£"
                                   , false));
            _Items.Add(new cCurrency("GEL"
                                   , "Georgian lari"
                                   , "₾"
                                   , false));
            _Items.Add(new cCurrency("GGP"
                                   , "Guernsey pound"
                                   , "GG£"
                                   , false));
            _Items.Add(new cCurrency("GHS"
                                   , "Ghanaian cedi"
                                   , "GH₵"
                                   , false));
            _Items.Add(new cCurrency("GIP"
                                   , "Gibraltar pound"
                                   , "GI£"
                                   , false));
            _Items.Add(new cCurrency("GMD"
                                   , "Gambian dalasi"
                                   , "D"
                                   , false));
            _Items.Add(new cCurrency("GNF"
                                   , "Guinean franc"
                                   , "FG"
                                   , false));
            _Items.Add(new cCurrency("GTQ"
                                   , "Guatemalan quetzal"
                                   , "Q"
                                   , false));
            _Items.Add(new cCurrency("GYD"
                                   , "Guyanese dollar"
                                   , "GY$"
                                   , false));
            _Items.Add(new cCurrency("HNL"
                                   , "Honduran lempira"
                                   , "L"
                                   , false));
            // This is the last Add. Once the constructor returns, this class adds no further
            // entries; any later change to the catalogue comes only from callers that modify the
            // list obtained through Items.
            _Items.Add(new cCurrency("HRK"
                                   , "Croatian kuna"
                                   , "kn"
                                   , false));
        }
        /// <summary>
        /// Returns the shared list itself, not a copy. A caller that adds, removes or reorders
        /// entries through it changes what every other caller sees and what GetCurrency can find,
        /// and doing that while another thread reads the list is not synchronized here.
        /// </summary>
        public static List<cCurrency> Items { get { return _Items; } }
        /// <summary>
        /// Linear search by code. Examples: GetCurrency("EUR") returns the Euro entry;
        /// GetCurrency("eur") returns null, because the comparison is case-sensitive;
        /// GetCurrency("XYZ") returns null after checking every entry; GetCurrency(null) returns
        /// null unless some entry's ISOCode is itself null. The cost grows with the list size,
        /// since there is no index or dictionary.
        /// </summary>
        public static cCurrency GetCurrency(string ISOCode)
        {
            // Starts as null, so the method returns null when the loop ends without a match,
            // including when the list is empty.
            cCurrency oCurrency = null;
            // Enumerates the shared list in insertion order. If the list is changed through Items
            // while this loop is running, the enumerator is invalidated and the next step throws
            // InvalidOperationException.
            foreach (cCurrency item in _Items)
            {
                // String == compares by value with ordinal, case-sensitive rules and does no
                // trimming, so " EUR" or "Eur" do not match "EUR". Callers must normalize input
                // themselves before calling.
                if (item.ISOCode == ISOCode)
                {
                    // The break keeps the first match in list order and skips the remaining
                    // comparisons, so with equal codes the earlier entry always wins.
                    oCurrency = item; break;
                }
            }
            // The result is either a reference to the catalogue's own cCurrency object or null, so
            // callers must check for null before using it, and changes made to the returned object
            // are visible through Items as well.
            return oCurrency;
        }
    }
}
