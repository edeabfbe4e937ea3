/*
 * Maps file names to resources without regard to letter case by lower-casing every key. Add
 * replaces an existing entry, Get throws for an unknown name, and a null name throws in all three
 * methods.
 */
using System;
using System.Collections.Generic;

namespace SlimEngine
{
    public class ResourceCache<ResourceType> where ResourceType :Resource
    {
        private Dictionary<string, ResourceType> dictionary = new Dictionary<string, ResourceType>();

        public bool Exists(string filename) {
            return dictionary.ContainsKey(filename.ToLower());
        }
        public void Add(string filename, ResourceType resource) {
            dictionary[filename.ToLower()]=resource;
        }
        public ResourceType Get(string filename) {
            return dictionary[filename.ToLower()];
        }
        
    }
}
