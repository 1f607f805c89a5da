/*
 * Scans the loaded log records for the first OnError event whose message contains the error code
 * 0xC0202009, and turns it into an HTML advice fragment for SSIS 2005. Analyze walks
 * _collections.LogRecords, which comes from AnalyzerBase, in order. A match whose message names
 * the JET database engine gets advice specific to that provider, and any other match gets general
 * provider advice. The scan stops after one report. The static properties give the analyzer's
 * name, description, version, author, category and source requirement, and can be read without an
 * instance.
 */
using System;
using System.Text;
using SSISLogAutoAnalyzerExtensions;
using CoreComponents;

namespace SSISLogAutoAnalyzers
{
    /// <summary>
    /// Figures out some common package failure related issues from the log file for SSIS 2005
    /// </summary>
    public class CommonErrors2005 : AnalyzerBase
    {
        /// <summary>
        /// Returns true only when a matching record was found. writer is always a new builder and
        /// stays empty when the result is false, so callers never see text from an earlier run.
        /// </summary>
        public override bool Analyze(out StringBuilder writer)
        {
            writer = new StringBuilder();
            bool problemFound = false;
            foreach (LogFormat logRecord in _collections.LogRecords)
            {
                // Both conditions must hold, so records from other events that carry the same code
                // are ignored.
                if (logRecord.Event == "OnError" && logRecord.Message.ContainsStringLike("0xC0202009"))
                {
                    // The JET check runs before the general text so that such messages get the
                    // narrower advice. The break keeps both texts from being appended for one
                    // record.
                    if (logRecord.Message.ContainsStringLike("Microsoft JET Database Engine"))
                    {
                        writer.Append("Found error for task <I>'" + logRecord.Source + "'</I>: <I>" + logRecord.Message + "</I> <br/> The JET Oledb provider may be missing on this machine. Please note that JET provider is not available for 64 bit machines yet.<BR>If you are running the package in 64 bit mode then try running it in 32 bit mode by using DTExec.exe from 'c:\\Program Files (x86)\\Microsoft Sql Server\\90\\DTS\\BINN' folder instead of 'c:\\Program Files\\Microsoft Sql Server\\90\\DTS\\BINN'. <a href='http://msdn.microsoft.com/en-us/library/ms141766.aspx'>Click here</a> for more details.");
                        problemFound = true;
                        // Only the first match is reported, even if later records carry the same
                        // error.
                        break;
                    }
                    // Reached only for matches without the JET text. Source is inserted twice:
                    // once as the failing task and once as the task whose connection provider is
                    // suspected.
                    writer.Append("Found error for task <I>'" + logRecord.Source + "'</I>: <I>" + logRecord.Message + "</I> <br/> The provider being used by connection of task or component inside task '" + logRecord.Source + "' may be missing on this machine. Some common reasons are <UL><LI>Provider is not installed<LI>There is some corruption with the installed provider.<LI>If package is running in 64 bit mode then maybe the provider is not available for 64 bit. If that is the case then either install a 64 bit provider otherwise try running the package in 32 bit mode by using DTExec.exe from 'c:\\Program Files (x86)\\Microsoft Sql Server\\90\\DTS\\BINN' folder instead of 'c:\\Program Files\\Microsoft Sql Server\\90\\DTS\\BINN'. <a href='http://msdn.microsoft.com/en-us/library/ms141766.aspx'>Click here</a> for more details[KB:2222].</UL>");
                    problemFound = true;
                    break;
                }
            }

            return problemFound;
        }
        /// <summary>
        /// Name of the analyzer. This should be unique
        /// </summary>
        public static String DisplayName
        {
            get
            {
                return "CommonErrors2005";
            }
        }
        /// <summary>
        /// Detailed Description
        /// </summary>
        public static String Description
        {
            get
            {
                return "Figures out some common package failure related issues from the log file for SSIS 2005: error 0xC0202009, ";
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

        public static AnalyzerCategories Category
        {
            get
            {
                return AnalyzerCategories.Errors;
            }
        }

        /// <summary>
        /// The analyzer needs only the log records and no other input source.
        /// </summary>
        public static AnalyzerSourceRequirements AnalyzerSourceRequirement
        {
            get
            {
                return AnalyzerSourceRequirements.LogOnly;
            }
        }
    }
}
