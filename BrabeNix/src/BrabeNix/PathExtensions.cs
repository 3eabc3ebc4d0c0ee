/*
 * String helpers for paths that accept both backslash and forward slash as separators and join
 * their results with backslashes. GetPathParts is the shared splitter that several helpers build
 * on. It drops empty segments, so leading, trailing and doubled separators are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrabeNix
{
    public static class PathExtensions
    {
        /// <summary>
        /// Backslashes are trimmed from both ends first and forward slashes second, so "/\a"
        /// becomes "\a".
        /// </summary>
        public static string TrimPath(this string path) =>
            path.Trim(new[] { '\\' }).Trim(new[] { '/' });

        public static string RemovePath(this string path, string basePath){
            var fullChildPath = path.TrimPath();
            var fullBasePath = basePath.TrimPath();

            // Prefix must end at a segment boundary: "ab\c" is rejected for base "a".
            if (!fullChildPath.StartsWith(fullBasePath) ||
                !(fullBasePath.Length == 0 || fullChildPath.Length == fullBasePath.Length ||
                  "\\/".IndexOf(fullBasePath[fullBasePath.Length - 1]) >= 0 ||
                  "\\/".IndexOf(fullChildPath[fullBasePath.Length]) >= 0)){
                throw new ArgumentException($"The path {fullChildPath} does not start with the base path {fullBasePath}");
            }

            // Example: path "a\b\c" with base "a" gives "b\c". Separators are compared literally,
            // so base "a\b" does not match path "a/b\c" and the call throws.
            return fullChildPath.Substring(fullBasePath.Length).TrimPath();
        }

        /// <summary>
        /// True only for direct children. Entry "a\b\c" is in path "a/b" because it has one more
        /// part and the first two parts match. "a\b\c\d" is not in that path. The part comparison
        /// is ordinal and case-sensitive.
        /// </summary>
        public static bool isInPath(this string entry, string path){
            var entryParts = entry.GetPathParts();
            var pathParts = path.GetPathParts();

            return entryParts.Count == pathParts.Count + 1 &&
                pathParts.SequenceEqual(entryParts.Take(pathParts.Count));
        }

        public static List<string> GetPathParts(this string path) =>
            path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();

        /// <summary>
        /// Last() throws InvalidOperationException when the path is empty or contains only
        /// separators.
        /// </summary>
        public static string GetNameFromPath(this string path) =>
            path.GetPathParts().Last();

        public static List<string> GetParentPathsParts(this string path)
        {
            var pathParts = path.GetPathParts();
            if (pathParts.Count == 0)
            {
                throw new Exception($"Empty path doesn't have parent(s)");
            }

            return pathParts.Take(pathParts.Count - 1).ToList();
        }

        /// <summary>
        /// Example: "/a/b/c" gives "a\b", and a single-segment path gives an empty string.
        /// </summary>
        public static string GetLocation(this string path)
        {
            var pathParts = path.GetPathParts();
            if (pathParts.Count == 0)
            {
                throw new Exception($"Empty path doesn't have parent(s)");
            }

            return string.Join("\\", pathParts.Take(pathParts.Count - 1).ToArray());
        }

        /// <summary>
        /// Normalizes the separators to backslashes and drops any outer ones. Unlike GetLocation,
        /// it returns empty instead of throwing when there are no segments.
        /// </summary>
        public static string AsLocation(this string path)
        {
            var pathParts = path.GetPathParts();
            if (pathParts.Count == 0)
            {
                return string.Empty;
            }

            return string.Join("\\", pathParts);
        }

        /// <summary>
        /// Builds cumulative prefixes that exclude the path itself: "a/b/c" gives "a" and "a\b".
        /// Each prefix is built with a leading backslash, which TrimPath removes.
        /// </summary>
        public static List<string> GetParentPaths(this string path)
        {
            var pathParts = path.GetPathParts();

            List<string> parents = new List<string>();
            if (!pathParts.Any())
                return parents;

            string value = string.Empty;
            foreach (var path_part in pathParts.Take(pathParts.Count - 1))
            {
                value += "\\" + path_part;
                parents.Add(value);
            }

            return parents.Select(o => o.TrimPath()).Distinct().ToList();
        }

        /// <summary>
        /// Example: "\a\" combined with "b/" and "c" gives "a\b\c". An empty middle piece leaves
        /// two adjacent backslashes, so "a", "" and "b" gives "a\\b".
        /// </summary>
        public static string CombinePath(this string basePath, params string[] relativePath)
        {
            return relativePath.Aggregate(basePath.TrimPath(), 
                (current, path) => current + "\\" + path.TrimPath()).TrimPath();
        }
    }
}
