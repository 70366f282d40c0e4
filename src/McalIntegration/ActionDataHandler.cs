using System;
using System.Collections.Generic;
using System.Linq;

namespace McalIntegration
{
    /// <summary>
    /// This class holds the abstract parameters for an ActionData list. 
    /// </summary>
    public static class ActionDataHandler
    {

        /// <summary>
        /// A variable-class is a key-value-pair. It is locally saved for every package.
        /// </summary>
        public class Variable
        {
            /// <summary>
            /// The name of the variable.
            /// </summary>
            public string Name;
            /// <summary>
            /// The value of the variable.
            /// </summary>
            public string Value;
        }

        /// <summary>
        /// All locally saved variables of the currently loaded package.
        /// </summary>
        public static List<Variable> Variables = new List<Variable>();



        /// <summary>
        /// Sets a variable to the given value. 
        /// </summary>
        /// <param name="name">The name of the variable.</param>
        /// <param name="value">The value which shall be set. </param>
        public static void SetVariable(string name, string value)
        {
            // Names are compared with ordinal, case-sensitive ==, so "Path" and "path" are
            // separate variables. An existing entry is overwritten in place, so this method never
            // adds a second entry with the same name.
            foreach(Variable v in Variables)
            {
                if(v.Name == name)
                {                   
                    v.Value = value;
                    return;
                }
            }

            // Only reached when no entry matched; new names are appended at the end of the list.
            Variables.Add(new Variable() { Name = name, Value = value });
        }


        /// <summary>
        /// Returns the value of a set variable. If it is not defined, it just returns an empty string. You have to check then, if the variable is set, by doing an comparison against an empty string.
        /// </summary>
        /// <param name="name">The name of the vartiable.</param>
        /// <returns>Returns the value if defined, empty string for a not-defined variable. </returns>
        public static string GetVariable(string name)
        {
            // The first matching entry wins, and its stored value is returned as is.
            foreach(Variable v in Variables)
            {
                if(v.Name == name)
                {
                    return v.Value;
                }
                
            }
            // A missing name and a variable set to "" give the same result here.
            return "";
        }

        /// <summary>
        /// Replaces all locally set variables (identified with "?VAR.xy" as given in the config-file) with their values. 
        /// </summary>
        /// <param name="s">The string to be parsed.</param>
        /// <param name="regexStyle">True, if you want to get a path compatible to a regex, e.g. \ replaced with \\</param>
        /// <returns>Returns the replaced string. </returns>
        /// <exception cref="Exception">Thrown if a variable has not been defined yet. </exception>
        public static string ReplaceAllVars(string s, bool regexStyle = true)
        {
            string retStr = "";

            // check if variables are included
            if (s.Contains("?VAR.") || s.Contains("?CONST.") || s.Contains("?USR."))
            {
                // Splitting on '?' removes every '?'. A token runs up to the next '?', so it is
                // written as "?VAR.x?". Example: "a?VAR.x?b" splits into "a", "VAR.x", "b" and
                // becomes "a" + value of x + "b".
                string[] _str = s.Split('?');
                // True right after a token, so the next segment is the text that followed the
                // token's closing '?' and gets no '?' put back.
                bool skip = false;
                // Counts literal segments only. The first literal (i == 0) came before any '?' and
                // gets none restored.
                int i = 0;
                foreach (string _s in _str)
                {
                    // A CONST name that matches no branch below appends nothing but still sets
                    // skip.
                    if (_s.StartsWith("CONST."))
                    {
                        skip = true;
                        // 6 is the length of "CONST.". Text in the segment after a recognised name
                        // is dropped.
                        string _varName = _s.Substring(6);
                        if (_varName.StartsWith("Package_PathRel_Id"))
                        {                                                        
                            // 18 is the length of "Package_PathRel_Id". The rest must be a decimal
                            // number, e.g. "Package_PathRel_Id3" gives 3. Otherwise
                            // Convert.ToInt32 throws FormatException.
                            Int32 id = Convert.ToInt32(_varName.Substring(18));
                            McalPackage package = DataContainer.GetMcalPackageIfAvailable(id);
                            // An unknown package id appends nothing, whereas an undefined VAR
                            // throws.
                            if (package != null)
                            {
                                // Each backslash is doubled so the text can go into a regex
                                // pattern, e.g. C:\a becomes C:\\a.
                                if (regexStyle)
                                {
                                    retStr += package.PathInSip_Rel.Replace("\\", "\\\\");
                                }
                                else
                                {
                                    retStr += package.PathInSip_Rel;
                                }
                               
                            }
                        }
                        else if (_varName.StartsWith("Package_Name_Id"))
                        {                            
                            // 15 is the length of "Package_Name_Id".
                            Int32 id = Convert.ToInt32(_varName.Substring(15));
                            McalPackage package = DataContainer.GetMcalPackageIfAvailable(id);
                            if (package != null)
                            {
                                if (regexStyle)
                                {
                                    retStr += package.NameAvailableInSip.Replace("\\", "\\\\");
                                }
                                else
                                {
                                    retStr += package.NameAvailableInSip;
                                }
                               
                            }
                        }
                        else if (_varName.StartsWith("Supply_PathAbs"))
                        {
                            if (regexStyle)
                            {
                                retStr += ConfigReader.Config.McalSupply_PathAbs.Replace("\\", "\\\\");
                            }
                            else
                            {
                                retStr += ConfigReader.Config.McalSupply_PathAbs;
                            }
                        }
                        else if (_varName.StartsWith("Supply_PathRel"))
                        {
                            if (regexStyle)
                            {
                                retStr += ConfigReader.Config.McalSupply_PathRel.Replace("\\", "\\\\");
                            }
                            else
                            {
                                retStr += ConfigReader.Config.McalSupply_PathRel;
                            }
                        }
                        else if (_varName.StartsWith("SipBase_PathAbs"))
                        {
                            if (regexStyle)
                            {
                                retStr += ConfigReader.Config.SipBase_PathAbs.Replace("\\", "\\\\");
                            }
                            else
                            {
                                retStr += ConfigReader.Config.SipBase_PathAbs;
                            }
                        }
                        else if (_varName.StartsWith("StartingBatch_PathRel")) 
                        {
                            if (regexStyle)
                            {
                                // Path of the starting batch, made relative to SipBase_PathAbs.
                                retStr += FileDirectoryExt.RelativePath(ConfigReader.Config.SipBase_PathAbs, Program.CommandLineParser.StartingBatchPathAbs).Replace("\\", "\\\\");
                            }
                            else
                            {
                                retStr += FileDirectoryExt.RelativePath(ConfigReader.Config.SipBase_PathAbs, Program.CommandLineParser.StartingBatchPathAbs);
                            }
                        }
                    }
                    else if ((_s.StartsWith("VAR.") || _s.StartsWith("USR.")))
                    {
                        skip = true;
                        // 4 fits both "VAR." and "USR.". Both read the same Variables list, so
                        // VAR.x and USR.x give the same value. The name is the whole segment up to
                        // the next '?'.
                        string _varName = _s.Substring(4);
                        string _var = GetVariable(_varName);
                        // A variable set to "" counts as undefined and makes this throw.
                        if (_var != "")
                        {
                            if(regexStyle)
                            {
                                retStr += _var.Replace("\\", "\\\\");
                            }
                            else
                            {
                                retStr += _var;
                            }
                        }
                        else
                        {
                            throw new Exception("Variable not defined: " + _varName);
                        }
                    }
                    else
                    {
                        if(skip)
                        {
                            retStr += _s;
                            skip = false;
                        }
                        else if (i > 0)
                        {
                            // Puts back the '?' that Split removed between two literal segments,
                            // also in front of an empty one, as from "??".
                            retStr += '?' + _s;
                        }
                        else
                        {
                            retStr += _s;
                        }
                        i++;
                    }
                }
            }
            else
            {
                // With no token, the string is returned unchanged, and backslashes are not doubled
                // even when regexStyle is true.
                retStr = s;
            }

            return retStr;
        }
    }
}
