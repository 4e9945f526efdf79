/*
 * Turns a raw response body into a status and a data string. ResultObj reads the JSON's result and
 * data fields, and ApiResponse maps result codes "1" to "5" onto ApiStatus values.
 */
using SimpleJSON;
using System;

namespace HTTP{
    public class ResultObj
    {
        public string result = String.Empty;
        public string data;

        public ResultObj(string jsonString)
        {
            JSONNode jsonNode = JSONNode.Parse(jsonString);
            result = (string)jsonNode["result"];
            // data holds the serialized JSON text of the node, so callers must parse it again.
            data = jsonNode["data"].ToString();
        }
    }


    public class ApiResponse
    {
        public ApiStatus apiStatus;
        public string apiResult = String.Empty;

        public ApiResponse(string result)
        {
            try
            {
                ResultObj resultObj = new ResultObj(result);
                apiStatus = GetApiStatus(resultObj.result);
                apiResult = resultObj.data;
            }
            catch (Exception)
            {
                // Any parse or cast failure gives JSON_FAIL, with apiResult holding the unparsed
                // body.
                apiStatus = ApiStatus.JSON_FAIL;
                apiResult = result;
            }

        }

        private ApiStatus GetApiStatus(string result)
        {
            // Any string other than "1" to "5" leaves the status at ERROR.
            ApiStatus status = ApiStatus.ERROR;

            if (result == "1"){
                status = ApiStatus.SUCCESS;
            }
            else if (result == "2"){
                status = ApiStatus.PARAMS_ERROR;
            }
            else if (result == "3"){
                status =  ApiStatus.NOT_SYNC;
            }
            else if (result == "4"){
                status = ApiStatus.SESSION_ERROR;
            }
            else if (result == "5"){
                status = ApiStatus.API_NOT_FINISH;
            }
            return status;
        }
    }
}
