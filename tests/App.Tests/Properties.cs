using Xunit;

// The tests share Settings.Default, ConversionForm.LanguageCode and the display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
