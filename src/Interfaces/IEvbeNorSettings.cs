/*
 * Supplies the back end's base address and authorization token.
 */
using System;

namespace Clients.EvbeNor.Interfaces
{
    public interface IEvbeNorSettings
    {
        Uri BaseUri { get; }
        string AuthToken { get; }
    }
}
