namespace HTTP
{
    /// <summary>
    /// Outcome of one API call: the server's result "1" to "5" gives SUCCESS to API_NOT_FINISH, any
    /// other result ERROR, and an answer that does not parse JSON_FAIL.
    /// </summary>
    public enum ApiStatus
    {
        ERROR,
        SUCCESS,
        PARAMS_ERROR,
        NOT_SYNC,
        SESSION_ERROR,
        API_NOT_FINISH,
        JSON_FAIL,
    }
}
