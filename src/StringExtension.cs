/*
 * Appends a SQL line comment with author, purpose, file, function and project tags to a query
 * string, unless the shared SqlComment.IsTest switch is on. AppendComment unpacks a SqlComment
 * into the private SqlAppendComment, which checks the fields and formats the result.
 */
using System;

namespace Ant.Common
{
    public static class StringExtension
    {
        private static string SqlAppendComment(this string sql, string author, string forUse, string fileName,
            string funName, string projectname)
        {
            // Author may be empty but not null; forUse, fileName and funName must be non-empty,
            // and projectname is not checked.
            if (author == null)
            {
                throw new ArgumentNullException("author参数为null或空字符串");
            }
            if (String.IsNullOrEmpty(forUse))
            {
                throw new ArgumentNullException("forUse参数为null或空字符串");
            }
            if (String.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName参数为null或空字符串");
            }
            if (String.IsNullOrEmpty(funName))
            {
                throw new ArgumentNullException("funName参数为null或空字符串");
            }
            // The "--" after the line break makes the tags a comment to the database, e.g. "select
            // 1" gets a new line "--Flat:P/Author:a/For:f/File:x.cs/Fun:G".
            return string.Format("{0}\r\n                --Flat:{5}/Author:{1}/For:{2}/File:{3}/Fun:{4}", sql, author, forUse, fileName, funName, projectname);
        }

        public static string AppendComment(this string sql, SqlComment comment)
        {
            // IsTest is static, so setting it changes behaviour for every caller at once.
            if (SqlComment.IsTest)
            {
                return sql;
            }
            return SqlAppendComment(sql, comment.Author, comment.ForUse, comment.FileName, comment.FunName,comment.ProjectName);
        }

        public class SqlComment
        {
            public string Author { get; set; }
            public string ForUse { get; set; }
            public string FileName { get; set; }
            public string FunName { get; set; }
            public static bool IsTest { get; set; }
            public string ProjectName
            {
                get;
                set;
            }
        }
    }
}
