/*
 * Settings model holding a base Uri and an auth token string behind IEvbeNorSettings.
 */
using Clients.EvbeNor.Interfaces;
using System;

namespace Clients.EvbeNor.Models
{
    public class EvbeNorSettings : IEvbeNorSettings
    {
        public Uri BaseUri { get; set; }
        public string AuthToken { get; set; }
    }
}
