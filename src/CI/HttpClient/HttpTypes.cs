/*
 * Shared HTTP client types: the body read mode, request verbs, and completion options, plus the
 * content and dispatcher contracts.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CI.HttpClient
{
    public enum ContentReadAction
    {
        Multipart,
        Single
    }

    public enum HttpAction
    {
        Delete,
        Get,
        Patch,
        Post,
        Put
    }

    public enum HttpCompletionOption
    {
        AllResponseContent,
        StreamResponseContent
    }

    /// <summary>
    /// Content reports its length, type and headers separately from ReadAsStream, so callers can
    /// read them without opening the body.
    /// </summary>
    public interface IHttpContent
    {
        ContentReadAction ContentReadAction { get; }
        IDictionary<string, string> Headers { get; }
        long GetContentLength();
        string GetContentType();
        Stream ReadAsStream();
    }
}

namespace CI.HttpClient.Core
{
    public interface IDispatcher
    {
        void Enqueue(Action action);
    }
}
