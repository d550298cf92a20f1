using System.Globalization;

namespace SharedKernel.Global.Resource
{
    public enum Languages
    {
        English,
        Arabic
    }

    public static class ApplicationContext
    {
        public static class AppConfiguration
        {
            /// <summary>
            /// The request's language, as request localization set the UI culture.
            /// </summary>
            public static Languages CurrentLanguage =>
                CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ar" ? Languages.Arabic : Languages.English;
        }
    }
}
