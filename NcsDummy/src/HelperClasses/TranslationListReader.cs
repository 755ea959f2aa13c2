/*
 * Loads description-to-translation pairs from a UTF-8 text file into a Translations list and logs
 * the outcome. Read creates a fresh list, opens the file and hands the stream to ReadCharacters,
 * which parses it one character at a time. On each line, the text up to the first comma or
 * semicolon becomes the description and the text after the last one becomes the translation.
 * Double quotes let separators and line breaks sit inside a value, with a doubled quote standing
 * for one quote. A CONTRIBUTORS entry, when present, is reported in the log.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace NcsDummy.HelperClasses
{
    public class TranslationListReader
    {
        private Translations _list;

        public Translations List
        {
            get { return _list; }
        }

        protected string FileNameInput { get; set; }

        /// <summary>
        /// False after any Read call, even a failed one, because Read creates the list before it
        /// opens the file.
        /// </summary>
        public bool IsReset { get { return List == null; } }
        public void Reset()
        {
            _list = null;
        }

        private enum ReadStates
        {
            Description,
            Translation
        };


        protected string GetFileNameWithoutPath(string filename)
        {
            return Path.GetFileName(filename);
        }
        /// <summary>
        /// Returns false without any log entry when the file is missing; other errors are logged
        /// with line breaks removed from the message and also give false. The stream is closed in
        /// every case.
        /// </summary>
        public bool Read(string filename)
        {
            FileNameInput = filename;
            _list = new Translations();

            Boolean success = false;
            Stream stream = null;
            try
            {
                stream = File.OpenRead(FileNameInput);
                success = ReadCharacters(stream);                
            }
            catch (FileNotFoundException) // don't even bother if the file doesn't exist
            {
            }
            catch (Exception ex)
            {
                Log.AppendLine(String.Format("An error occurred while reading translations from \"{0}\": {1}", GetFileNameWithoutPath(FileNameInput), ex.Message.Replace(Environment.NewLine, " ")), LogSeverity.Error);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }

            return success;
        }

        protected bool ReadCharacters(Stream stream) // Reads a translation and its subsequent lines and returns success.
        {
            int hexint;

            // description_started marks an open quoted literal; isEscaping means the last
            // character was a quote after some text, so a following quote is kept as one literal
            // quote, while a following separator or line break acts as one even inside a literal.
            Boolean description_started = false;
            Boolean isEscaping = false;

            string description = null;
            StringBuilder sb = new StringBuilder();
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            while ((hexint = reader.Read()) > -1) // While there's something to read...
            {
                char c = (char)hexint;
                switch (c)
                {
                    case (char)0x22: // " (quotes)
                        // A quote opens a literal only when nothing has been gathered yet for the
                        // current field, and the quote is not stored; e.g. "a,""b""",Hallo gives
                        // description a,"b" and translation Hallo.
                        if (sb.Length == 0) // is start
                        {
                            description_started = true;
                        }
                        else if (isEscaping)
                        {
                            sb.Append(c);
                            isEscaping = false;
                        }
                        else
                        {
                            isEscaping = true;
                        }
                        break;
                    case (char)0x2c: // , (comma)
                        if (description_started && !isEscaping) // if it's within the description literal
                        {
                            sb.Append(c);
                        }
                        else // it separates description and translation
                        {
                            // Only the first separator on a line sets the description, and text
                            // between later separators is dropped, so a,b,c yields description a
                            // and translation c.
                            if (description == null)
                            {
                                description = sb.ToString();
                            }
                            description_started = false;
                            sb = new StringBuilder();
                        }
                        isEscaping = false;
                        break;
                    case (char)0x3b: // ; (semicolon)
                        if (description_started && !isEscaping) // if it's within the description literal
                        {
                            sb.Append(c);
                        }
                        else // it concludes a list element
                        {
                            if (description == null)
                            {
                                description = sb.ToString();
                            }
                            description_started = false;
                            sb = new StringBuilder();
                        }
                        isEscaping = false;
                        break;
                    case (char)0xa: // \n (line feed)
                    case (char)0xd: // \r (carriage return)
                        if (description_started && !isEscaping) // if it's within the description literal
                            sb.Append(c); // error... this shouldn't really happen but we add it anyways...
                        else // it concludes a list element
                        {
                            // Lines without a separator, or with an empty translation after
                            // trimming, add nothing, and the description is not trimmed; in a CR
                            // LF pair the second break finds description null and adds nothing.
                            if (description != null)
                            {
                                string translation = sb.ToString().Trim();
                                if (translation != String.Empty)
                                    this.List.Add(description, translation);
                            }
                            description_started = false;
                            description = null;
                            sb = new StringBuilder();
                        }
                        isEscaping = false;
                        break;
                    default:
                        isEscaping = false;
                        sb.Append(c);
                        break;
                }
            }            
            // A last line without a line break concludes its element as a line break does.
            if (description != null && sb.ToString().Trim() != String.Empty) this.List.Add(description, sb.ToString().Trim());
            if (this.List.Count > 0) // When something was read, notify success!
            {
                Log.AppendLine(String.Format("Successfully loaded {0} translation{2} from \"{1}\".", this.List.Count, GetFileNameWithoutPath(FileNameInput), (this.List.Count > 1 ? "s" : String.Empty)), LogSeverity.Info);
                // are there contributors to the translation?
                string contributors = this.List["CONTRIBUTORS"];
                if (contributors != null)
                {
                    // Splits on commas and semicolons, drops empty parts and joins the rest in
                    // quotes, with " and " before the last part: A;B;C is logged as "A", "B" and
                    // "C".
                    string[] strarr = contributors.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                    if (strarr.Length > 0)
                    {
                        StringBuilder sb2 = new StringBuilder();
                        for(int i = 0; i<strarr.Length; i++)
                        {
                            if (i > 0)
                            {
                                if (i == strarr.Length - 1)
                                    sb2.Append(" and ");
                                else
                                    sb2.Append(", ");
                            }
                            sb2.Append('"');
                            sb2.Append(strarr[i]);
                            sb2.Append('"');
                        }

                        Log.AppendLine(String.Format("Translation contributions from {0}.", sb2.ToString()), LogSeverity.Info);
                    }
                }
            }
            // Returns true whatever was found; only Read reports failures.
            return true;
        }
    }
}
