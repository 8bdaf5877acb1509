/*
 * Builds price strings and currency words for each social network's payment box. MRGC and FB
 * prices are a plain number plus a code. MailRu and VK pick a Russian noun form from the last
 * digit of the whole part of the price, with numbers ending in 11 to 19 taking the many form. OK's
 * word is the same for every price.
 */
using System;

namespace PrireVo.WebGL
{
    public class StorePriceFormatter
    {
        public StorePriceFormatter()
        {
            
        }

        public static string MRGCGetCurrency()
        {
            return "RUB";
        }
        
        /// <summary>
        /// Formats with the current culture, e.g. 30 gives "30 RUB", and 2.5 gives "2.5 RUB" where
        /// the decimal separator is a dot.
        /// </summary>
        public static string MRGCFormatPrice(double price)
        {
            return string.Format("{0} {1}", price, MRGCGetCurrency());
        }
        
        public static string FBFormatPrice(double price, double usd_exchange, string currency_code)
        {
            // Converts by multiplying, then keeps at most two decimals without padding: 2 × 1.2345
            // = 2.469 gives "2.47" followed by currency_code, and 3 × 1 gives "3".
            return string.Format("{0:0.##} {1}", price * usd_exchange, currency_code);
        }
        
        /// <summary>
        /// Ignores language and always returns the singular form, unlike the overload that takes a
        /// price.
        /// </summary>
        public static string MailRuGetCurrency(string language)
        {
            return "мэйлик";
        }

        public static string MailRuFormatPrice(double price, string language)
        {
            // Calls the overload with the price, so the noun agrees with the number.
            return price + " " + MailRuGetCurrency(price, language);
        }
        
        public static string MailRuGetCurrency(double price, string language)
        {
            // The fraction is dropped before the form is chosen, so 2.7 is treated as 2.
            var str = ((int) price).ToString().Trim();
            var i = str.Length - 1;
            var c = '0';
            // Scans back for the last digit; in an int string this is the last character, so the
            // leading minus sign of a negative value is never reached.
            for (; i >= 0; i--)
            {
                if (char.IsDigit(str[i]))
                {
                    c = str[i];
                    break;
                }
            }
            // A preceding 1 marks 11 to 19, which take the many form: for 11, c becomes '0'; for
            // 21, str[0] is '2', so c stays '1' and the singular form is used.
            if (i > 0 && str[i - 1] == '1')
                c = '0';
            switch (c)
            {
                // Digits 0 and 5 to 9 give the many form, 1 gives the singular and 2 to 4 give the
                // few form, e.g. 3 and 24 both take the few form.
                case '0':
                    str = "мэйликов";
                    break;
                case '1':
                    str = "мэйлик";
                    break;
                case '2':
                    str = "мэйлика";
                    break;
                case '3':
                    str = "мэйлика";
                    break;
                case '4':
                    str = "мэйлика";
                    break;
                case '5':
                    str = "мэйликов";
                    break;
                case '6':
                    str = "мэйликов";
                    break;
                case '7':
                    str = "мэйликов";
                    break;
                case '8':
                    str = "мэйликов";
                    break;
                case '9':
                    str = "мэйликов";
                    break;
            }
            return str;
        }
        
        public static string OKGetCurrency(string language)
        {
            return "OK";
        }
        
        public static string OKFormatPrice(double price, string language)
        {
            return price + " " + OKGetCurrency(price, language);
        }
        
        public static string OKGetCurrency(double price, string language)
        {
            var str = ((int) price).ToString().Trim();
            var i = str.Length - 1;
            var c = '0';
            for (; i >= 0; i--)
            {
                if (char.IsDigit(str[i]))
                {
                    c = str[i];
                    break;
                }
            }
            // There is no check for 11 to 19 here, and every branch yields the same word, so the
            // result does not depend on price.
            switch (c)
            {
                case '0':
                    str = "ОК";
                    break;
                case '1':
                    str = "ОК";
                    break;
                case '2':
                    str = "ОК";
                    break;
                case '3':
                    str = "ОК";
                    break;
                case '4':
                    str = "ОК";
                    break;
                case '5':
                    str = "ОК";
                    break;
                case '6':
                    str = "ОК";
                    break;
                case '7':
                    str = "ОК";
                    break;
                case '8':
                    str = "ОК";
                    break;
                case '9':
                    str = "ОК";
                    break;
            }
            return str;
        }
        
        public static string VKFormatPrice(double price, string language)
        {
            return price + " " + VKGetCurrency(price, language);
        }
        
        /// <summary>
        /// Ignores language and returns the singular form.
        /// </summary>
        public static string VKGetCurrency(string language)
        {
            return "ГОЛОС";
        }
        
        public static string VKGetCurrency(double price, string language)
        {
            var str = ((int) price).ToString().Trim();
            var i = str.Length - 1;
            var c = '0';
            for (; i >= 0; i--)
            {
                if (char.IsDigit(str[i]))
                {
                    c = str[i];
                    break;
                }
            }
            // Same rule as MailRuGetCurrency: 12 gives the many form, 22 the few form and 1 the
            // singular.
            if (i > 0 && str[i - 1] == '1')
                c = '0';
            switch (c)
            {
                case '0':
                    str = "ГОЛОСОВ";
                    break;
                case '1':
                    str = "ГОЛОС";
                    break;
                case '2':
                    str = "ГОЛОСА";
                    break;
                case '3':
                    str = "ГОЛОСА";
                    break;
                case '4':
                    str = "ГОЛОСА";
                    break;
                case '5':
                    str = "ГОЛОСОВ";
                    break;
                case '6':
                    str = "ГОЛОСОВ";
                    break;
                case '7':
                    str = "ГОЛОСОВ";
                    break;
                case '8':
                    str = "ГОЛОСОВ";
                    break;
                case '9':
                    str = "ГОЛОСОВ";
                    break;
            }
            return str;
        }
    }
}
