// Stand-in for System.Speech, which Mono does not have (the NuGet System.Speech runs on Windows
// only). It holds just the members the dialer's CreateWAVEFILE uses and speaks through Debian's
// espeak-ng, converting with sox to the wave format asked for (8000 Hz mono u-law).
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace System.Speech.AudioFormat
{
    public enum EncodingFormat { Pcm = 1, ALaw = 6, ULaw = 7 }

    public class SpeechAudioFormatInfo
    {
        public SpeechAudioFormatInfo(EncodingFormat encodingFormat, int samplesPerSecond, int bitsPerSample,
            int channelCount, int averageBytesPerSecond, int blockAlign, byte[] formatSpecificData)
        {
            EncodingFormat = encodingFormat;
            SamplesPerSecond = samplesPerSecond;
            BitsPerSample = bitsPerSample;
            ChannelCount = channelCount;
        }

        public EncodingFormat EncodingFormat { get; }
        public int SamplesPerSecond { get; }
        public int BitsPerSample { get; }
        public int ChannelCount { get; }
    }
}

namespace System.Speech.Synthesis
{
    using System.Speech.AudioFormat;

    public class PromptBuilder
    {
        internal readonly StringBuilder Text = new StringBuilder();

        public void AppendText(string textToSpeak)
        {
            Text.Append(textToSpeak);
        }
    }

    public class SpeechSynthesizer : IDisposable
    {
        private string outputPath;
        private SpeechAudioFormatInfo outputFormat;
        private string voice;

        /// <summary>-10 (slowest) to 10 (fastest), 0 is the normal speed.</summary>
        public int Rate { get; set; }

        public void SetOutputToWaveFile(string path, SpeechAudioFormatInfo formatInfo)
        {
            outputPath = path;
            outputFormat = formatInfo;
        }

        /// <summary>Picks an espeak-ng voice by its name (espeak-ng --voices lists them).</summary>
        public void SelectVoice(string name)
        {
            if (Run("espeak-ng", "--voices").IndexOf(" " + name + " ", StringComparison.OrdinalIgnoreCase) < 0)
                throw new ArgumentException("Cannot set voice. No matching voice is installed or the voice was disabled.", nameof(name));
            voice = name;
        }

        public void Speak(PromptBuilder promptBuilder)
        {
            string raw = Path.GetTempFileName();
            try
            {
                string textFile = raw + ".txt";
                File.WriteAllText(textFile, promptBuilder.Text.ToString());
                // espeak-ng speaks at 175 words a minute; each step of Rate is about 10% faster or slower.
                int wordsPerMinute = (int)(175 * Math.Pow(1.1, Rate));
                Run("espeak-ng", (voice != null ? "-v \"" + voice + "\" " : "") + "-s " + wordsPerMinute + " -w \"" + raw + "\" -f \"" + textFile + "\"");
                File.Delete(textFile);
                string encoding = outputFormat.EncodingFormat == EncodingFormat.ULaw ? "u-law"
                    : outputFormat.EncodingFormat == EncodingFormat.ALaw ? "a-law" : "signed-integer";
                // sox writes a file of its own; .NET's File API puts it at the asked path, so a path
                // written with backslashes lands where MONO_IOMAP maps it.
                string wave = raw + ".wav";
                Run("sox", "\"" + raw + "\" -r " + outputFormat.SamplesPerSecond + " -c " + outputFormat.ChannelCount +
                    " -e " + encoding + " -b " + outputFormat.BitsPerSample + " \"" + wave + "\"");
                File.Copy(wave, outputPath, true);
                File.Delete(wave);
            }
            finally
            {
                File.Delete(raw);
            }
        }

        public void Dispose()
        {
        }

        private static string Run(string program, string arguments)
        {
            var start = new ProcessStartInfo(program, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException(program + " failed: " + error);
                return output;
            }
        }
    }
}
