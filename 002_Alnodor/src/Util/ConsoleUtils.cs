using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace Alnodor.Util
{
	public class ConsoleUtils
    {
		// Holds the parameter values
        private StringDictionary Parameters;
 
		// Constructor
        public ConsoleUtils(string[] Args)
        {
            Parameters	=	new StringDictionary();
            // Splits off a leading -, -- or /, and the first = or :. The limit of 3 keeps later
            // separators inside the value: /param3:"Test-:-work" gives "", "param3",
            // "\"Test-:-work\"". One part means a bare value, and two parts mean a name with no
            // value.
            Regex Spliter	=	new Regex(	@"^-{1,2}|^/|=|:",
											RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // Strips one optional quote at each end of the value.
            Regex Remover	=	new Regex(	@"^['""]?(.*?)['""]?$",
											RegexOptions.IgnoreCase | RegexOptions.Compiled);
            // A drive-letter path, a negative number or a rooted path of two or more segments
            // after a name is that name's value, not a new name.
            Regex Value	=	new Regex(	@"^([A-Za-z]:[\\/]|-\d|/[^/:=]*/)",
											RegexOptions.IgnoreCase | RegexOptions.Compiled);
 
            string	currentArg	=	null;
            string[] Parts;
 
            // Valid parameters forms:								
			// -param1 value1 --param2 /param3:"Test-:-work" 
			// /param4=happy -param5 '--=nice=--'

            foreach(string Arg in Args)
            {
                // Trying to split the parameters, i.e.
				// 1 -n, 2 param1, 3 value1

                Parts = (currentArg != null && Value.IsMatch(Arg)) ? new string[] { Arg } : Spliter.Split(Arg,3);

                switch(Parts.Length)
                {
                    // Found a value (for the last parameter 
                    // found (space separator))
                    case 1:
                    	if (currentArg != null) {
	                        // The first value for a name wins, and later duplicates are ignored. A
	                        // bare value with no pending name is dropped.
	                        if (!Parameters.ContainsKey(currentArg)) {
								// Remove quotes, if any
								Parts[0]=Remover.Replace(Parts[0], "$1");
								Parameters.Add(currentArg, Parts[0]);
							}
						}
                        currentArg = null;
                    	break;
 
                    // Parameter but without value so far
                 	case 2:
                 		// A name still waiting for a value when a new name arrives becomes "true".
                 		if (currentArg != null) {
	                        if (!Parameters.ContainsKey(currentArg)) {
								Parameters.Add(currentArg, "true");	
							}
						}
                    	currentArg = Parts[1];
                       	break;
 
                    // Parameter with/without value
                    case 3:
                      	if (currentArg != null) {
	                        if (!Parameters.ContainsKey(currentArg))
	                            Parameters.Add(currentArg, "true");
						}
                      
                      	currentArg = Parts[1];

                     	if(! Parameters.ContainsKey(currentArg))
                     	{
	                    // Remove quotes, if any
		                    Parts[2]=Remover.Replace(Parts[2], "$1");

	                        Parameters.Add(currentArg, Parts[2]);
                     	}

                      	// Prepare new param
                     	currentArg=null;
                    	break;
                    default:
                      break;
                }
            }

			// In case a parameter is still waiting
            if (currentArg != null)
                if (!Parameters.ContainsKey(currentArg))
                    Parameters.Add(currentArg, "true");
		}
 
        /// <summary>
        /// StringDictionary keys are case-insensitive. An unknown parameter returns null.
        /// </summary>
        public string this [string Param]
        {
            get
            {
                return(Parameters[Param]);
            }
        }
    }
}
