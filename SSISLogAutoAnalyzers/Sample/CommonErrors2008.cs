/*
 * Scans the loaded log records for the first OnError event whose message contains 0xC0209303, and
 * reports it as an HTML advice fragment about a possibly missing connection provider. Analyze
 * holds all the logic, and the static properties describe the analyzer without needing an
 * instance. There is no provider-specific branch, so every match gets the same text, separated
 * from the quoted message by a horizontal rule.
 */
using System;
using System.Text;
using SSISLogAutoAnalyzerExtensions;
using CoreComponents;


namespace SSISLogAutoAnalyzers.Sample
{
    /// <summary>
    /// Figures out some common package failure related issues from the log file for SSIS 2008
    /// </summary>
    public class CommonErrors2008 : AnalyzerBase
    {
        /// <summary>
        /// writer always starts as a new, empty builder. It holds text, and the method returns
        /// true, only if a matching record was found.
        /// </summary>
        public override bool Analyze(out StringBuilder writer)
        {
            writer = new StringBuilder();
            bool problemFound = false;
            foreach (LogFormat logRecord in _collections.LogRecords)
            {
                // Records of any other event, and OnError records without the code, are skipped.
                if (logRecord.Event == "OnError" && logRecord.Message.ContainsStringLike("0xC0209303"))
                {
                    writer.Append("Found error for task <I>'" + logRecord.Source + "'</I>: <I>" + logRecord.Message + "</I> <hr/> The provider being used by connection of task or component inside task '" + logRecord.Source + "' may be missing on this machine. Some common reasons are <UL><LI>Provider is not installed<LI>There is some corruption with the installed provider.<LI>If package is running in 64 bit mode then maybe the provider is not available for 64 bit. If that is the case then either install a 64 bit provider otherwise try running the package in 32 bit mode by using DTExec.exe from 'c:\\Program Files (x86)\\Microsoft Sql Server\\90\\DTS\\BINN' folder instead of 'c:\\Program Files\\Microsoft Sql Server\\90\\DTS\\BINN'. <a href='http://msdn.microsoft.com/en-us/library/ms141766.aspx'>Click here</a> for more details.</UL>");
                    problemFound = true;
                    // Stops at the first match, so at most one report is produced however many
                    // records match.
                    break;
                }
            }

            return problemFound;
        }
        
        public static AnalyzerCategories Category
        {
            get
            {
                return AnalyzerCategories.Errors;
            }
        }

        /// <summary>
        /// Only the log is required, so the analyzer needs no other input source.
        /// </summary>
        public static AnalyzerSourceRequirements AnalyzerSourceRequirement
        {
            get
            {
                return AnalyzerSourceRequirements.LogOnly;
            }
        }

        /// <summary>
        /// Name of the analyzer. This should be unique
        /// </summary>
        public static String DisplayName
        {
            get
            {
                return "CommonErrors2008";
            }
        }
        /// <summary>
        /// Detailed Description
        /// </summary>
        public static String Description
        {
            get
            {
                return "Figures out some common package failure related issues from the log file for SSIS 2008: error 0xC0202009, ";
            }
        }
        /// <summary>
        /// Version
        /// </summary>
        public static String Version
        {
            get
            {
                return "1.0.0.0";
            }
        }
        /// <summary>
        ///  AuthorName
        /// </summary>
        public static String Author
        {
            get
            {
                return "Jordan Reed";
            }
        }

        /// <summary>
        /// Author Email
        /// </summary>
        public static String AuthorEmail
        {
            get
            {
                return "jreed@mail.example";
            }
        }
    }
}
