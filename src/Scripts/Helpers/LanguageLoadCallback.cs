public delegate void LanguageLoadCallback();
