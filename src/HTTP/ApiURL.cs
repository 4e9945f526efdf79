/*
 * Describes one API call: a path, a method and an ordered list of key/value parameters, rendered
 * as a query string for GET or a WWWForm for POST. Each instance starts with a fresh random hash
 * plus the account uid and session. Both renderings append an sc checksum computed from the
 * parameter values at that moment, so parameters added later change the checksum too.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HTTP
{
    public class ApiURL
    {
        public enum Method { POST , GET };

        public Method method;
        public string apiPath = string.Empty;
		public List<Parameter> parameters = new List<Parameter>();

        // PRIVATE //

        private ApiURL() { }

        public ApiURL(string apiPath)
        {
            this.apiPath = apiPath;
            // A new GUID is made for each ApiURL, so a retry that reuses this object sends the
            // same hash.
            AddParams("hash", System.Guid.NewGuid().ToString());
            AccountData account = new AccountData();
            // AddParams ignores null, so a null uid or session leaves that key out entirely.
            AddParams("uid", account.uid);
            AddParams("session", account.session);
        }


        public string fullUrl
        {
            get
            {
                // apiPath is appended as it is; for example "/login" gives the server address
                // followed by /api/login.
                return Game.Config.apiServerAddress + "/api" + apiPath;
            }
        }


        public WWWForm paramsForm
        {
            get
            {
                WWWForm form = new WWWForm();
                parameters.ForEach((Parameter parameter) =>
                {
                    form.AddField(parameter.key, parameter.value);
                });

                form.AddField("sc", checksum);
                return form;
            }
        }

        public string paramsString
        {
            get
            {
                List<string> paramList = new List<string>();

                parameters.ForEach((Parameter parameter) =>
                {
                    paramList.Add(parameter.mappedString);
                });

                Parameter sc = new Parameter("sc", checksum);
                paramList.Add(sc.mappedString);

                if (paramList.Count == 0)
                {
                    return string.Empty;
                }
                else
                {
                    // sc is always the last pair, so the string starts with "?" and ends with the
                    // sc pair.
                    return "?" + string.Join("&", paramList.ToArray());
                }
            }
        }


        public string paramsTrace
        {
            get
            {
                List<string> paramList = new List<string>();

                parameters.ForEach((Parameter parameter) =>
                {
                    paramList.Add(parameter.mappedString);
                });

                Parameter sc = new Parameter("sc", checksum);
                paramList.Add(sc.mappedString);

                if (paramList.Count == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return string.Join("\n", paramList.ToArray());
                }
            }
        }

        public string checksum
        {
            get
            {
                string joined = string.Empty;

                parameters.ForEach((Parameter parameter) =>
                {
					// Takes up to the first six characters of each non-empty value in list order;
					// for example values "abcdefgh" and "xy" join to "abcdefxy" before hashing.
					// Keys are not included.
					if(!string.IsNullOrEmpty(parameter.value))
						joined += parameter.value.Substring(0, Mathf.Min(6, parameter.value.Length));


                });

				return Common.MD5String(joined);
            }
        }

        public void AddParams(string key, object value)
        {
            if(value == null){
                
                return;
            }

            // An existing key is overwritten in place, keeping its position and so its place in
            // the checksum.
            if (parameters.Count > 0)
            {
				foreach (Parameter p in parameters)
				{
					if (p.key == key)
					{
						p.value = value.ToString();
						return;
					}
				}
			}
		
			parameters.Add(new Parameter(key, value.ToString()));
		}


        public class Parameter
        {
            public string key = string.Empty;
            public string value = string.Empty;

            private Parameter() { }
            public Parameter(string key, string value)
            {
                this.key = key;
                this.value = value;
            }

            public string mappedString
            {
                get
                {
                    // Only the value is URL-escaped; the key is used as given.
                    return key + '=' + WWW.EscapeURL(value);
                }
            }
        }
    }
}
