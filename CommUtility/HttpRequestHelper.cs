/*
 * Sends HTTP GET requests and returns the response body as a trimmed string. The four overloads
 * cover a bare URL or a URL with query parameters, each with or without a timeout given in
 * seconds. Each network or server failure is logged through Logger, returns an empty string and
 * sets lostConnect to true. The flag is never cleared here, so callers must set it to false
 * beforehand. Invalid arguments return an empty string early and leave lostConnect untouched,
 * which lets a caller tell a rejected call from a failed connection.
 */
using System;
using System.Net;
using System.IO;

namespace CommUtility
{
    //HTTP请求帮助类
    public sealed class HttpRequestHelper
    {
        //HTTP协议请求方式,向指定URL发送GET请求
        public static string HttpRemoteRequest(string requestURL,ref bool lostConnect)
        {
            string resultStr = string.Empty;
            try
            {

                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(requestURL);
                // GetResponse throws WebException for error status codes too, so server errors
                // reach the catch the same way unreachable hosts do.
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                {
                    resultStr = streamReader.ReadToEnd();
                }
            }
            catch (Exception exc)
            {
                Logger.WriteLogStr(string.Format("进行服务器HTTP通信时发生异常,异常信息:{0},堆栈信息:{1}",exc.Message,exc.StackTrace));
                (exc as WebException)?.Response?.Close();
                lostConnect = true;
            }
            // Strips surrounding whitespace and newlines from the body; on failure this just trims
            // the empty string set at the start.
            resultStr = resultStr.Trim();
            return resultStr;
        }

        //HTTP协议请求方式,向指定URL发送GET请求
        public static string HttpRemoteRequest(string requestURL,int timeOut, ref bool lostConnect)
        {
            string resultStr = string.Empty;
            // A timeout of zero or below is rejected instead of falling back to the default
            // timeout.
            if (timeOut < 1) //未设置时间
            {
                return string.Empty;
            }
            else
            {
                try
                {
                    HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(requestURL); //创建请求
                    // Converts seconds to milliseconds: timeOut 5 gives 5000 ms, both for getting
                    // the response and for reading the body stream.
                    httpWebRequest.Timeout = timeOut * 1000;
                    httpWebRequest.ReadWriteTimeout = timeOut * 1000;
                    HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                    using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                    {
                        resultStr = streamReader.ReadToEnd();
                    }
                }
                catch (Exception exc)
                {
                    Logger.WriteLogStr(string.Format("进行服务器HTTP通信时发生异常,异常信息:{0},堆栈信息:{1}", exc.Message, exc.StackTrace));
                    (exc as WebException)?.Response?.Close();
                    lostConnect = true;
                }
                resultStr = resultStr.Trim();
                return resultStr;
            }
        }


        //HTTP协议请求方式,向指定URL发送GET请求
        public static string HttpRemoteRequest(string requestURL,string[] paramsStrArray,string[] paramValue,ref bool lostConnect)
        {
            string resultStr = string.Empty;
            // paramValue may be longer than paramsStrArray, and the extra values are ignored.
            // Fewer values would index past the end, so that case is rejected here.
            if (paramsStrArray == null || paramValue == null || paramsStrArray.Length > paramValue.Length) //传入的参数为空或者长度不够
            {
                return string.Empty;
            }

            //拼接URL
            string tempStr = requestURL + "?";
            // Names and values are inserted without URL encoding. Names ["SendRequest","Mode"]
            // with values ["abc","1"] give requestURL?SendRequest=abc&Mode=1. An empty name array
            // leaves only a trailing question mark.
            int paramsLength = paramsStrArray.Length;
            for (int indexI = 0; indexI < paramsLength; indexI++)
            {
                if (indexI == paramsLength - 1)  //最后一个,不用连接符号
                    tempStr += string.Format("{0}={1}", paramsStrArray[indexI], paramValue[indexI]);
                else    //前面的是用符号&连接
                    tempStr += string.Format("{0}={1}&", paramsStrArray[indexI], paramValue[indexI]);
            }

            try
            {

                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(tempStr);
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                {
                    resultStr = streamReader.ReadToEnd();
                }
            }
            catch (Exception exc)
            {
                Logger.WriteLogStr(string.Format("进行服务器HTTP通信时发生异常,异常信息:{0},堆栈信息:{1}",exc.Message,exc.StackTrace));
                (exc as WebException)?.Response?.Close();
                lostConnect = true;
            }
            resultStr = resultStr.Trim();
            return resultStr;
        } 

        //HTTP协议请求方式,向指定URL发送GET请求
        public static string HttpRemoteRequest(string requestURL,string[] paramsStrArray,string[] paramValue , int timeOut, ref bool lostConnect)
        {
            string resultStr = string.Empty;
            // Applies the same argument checks as the untimed overload, and also rejects a timeout
            // below one second.
            if (paramsStrArray == null || paramValue == null || paramsStrArray.Length > paramValue.Length || timeOut < 1) //传入的参数为空或者长度不够
            {
                return string.Empty;
            }

            //拼接URL
            string tempStr = requestURL + "?";
            int paramsLength = paramsStrArray.Length;
            for (int indexI = 0; indexI < paramsLength; indexI++)
            {
                if (indexI == paramsLength - 1)  //最后一个,不用连接符号
                    tempStr += string.Format("{0}={1}", paramsStrArray[indexI], paramValue[indexI]);
                else    //前面的是用符号&连接
                    tempStr += string.Format("{0}={1}&", paramsStrArray[indexI], paramValue[indexI]);
            }

            try
            {

                HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(tempStr);   //创建请求
                // Only Timeout is set here, so reading the body keeps the default
                // ReadWriteTimeout, unlike the timed overload without parameters.
                httpWebRequest.Timeout = timeOut * 1000;
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
                {
                    resultStr = streamReader.ReadToEnd();
                }
            }
            catch (Exception exc)
            {
                Logger.WriteLogStr(string.Format("进行服务器HTTP通信时发生异常,异常信息:{0},堆栈信息:{1}",exc.Message,exc.StackTrace));
                (exc as WebException)?.Response?.Close();
                lostConnect = true;
            }
            resultStr = resultStr.Trim();
            return resultStr;
        } 
    }
}
