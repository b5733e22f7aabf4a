// Stand-in for the MongoDB server (mongod): query filters (equality, $eq, $in, $regex, $and, $or, $text and the geo operators).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using MongoDB.Bson;
using NetTopologySuite.Geometries;

namespace MongoServer
{
    /// <summary>
    /// A filter document compiled once into a predicate; the compile step reports bad operators and
    /// geometries as errors even when the collection is empty or missing. Index needs ($text needs a
    /// text index, $near a 2dsphere index on its field) are checked only against an existing collection.
    /// </summary>
    internal class Filter
    {
        private static readonly ConditionalWeakTable<BsonDocument, HashSet<string>> wordCache = new ConditionalWeakTable<BsonDocument, HashSet<string>>();
        private readonly Collection collection;
        private readonly Func<BsonDocument, bool> predicate;
        private bool hasNear;
        private double lastDistance;
        private string indexedPath;
        private Envelope indexedArea;

        public Filter(BsonDocument filter, Collection collection)
        {
            this.collection = collection;
            predicate = CompileDocument(filter, true);
        }

        public bool HasNear => hasNear;

        /// <summary>
        /// The collection's documents worth testing: when a geo clause every match must meet is on a
        /// 2dsphere-indexed field, only those whose shapes may touch its area.
        /// </summary>
        public IEnumerable<BsonDocument> Candidates()
        {
            if (indexedPath != null && collection.GeoFields.Contains(indexedPath))
                return collection.Touching(indexedPath, indexedArea);
            return collection.Documents;
        }

        /// <summary>
        /// The matching documents, in the given order, or nearest first when the filter has a $near
        /// (whose test leaves the distance of the document that just matched in lastDistance).
        /// </summary>
        public IEnumerable<BsonDocument> Run(IEnumerable<BsonDocument> documents)
        {
            if (!hasNear)
                return documents.Where(predicate);
            var found = new List<KeyValuePair<BsonDocument, double>>();
            foreach (BsonDocument document in documents)
                if (predicate(document))
                    found.Add(new KeyValuePair<BsonDocument, double>(document, lastDistance));
            return found.OrderBy(p => p.Value).Select(p => p.Key).ToList();
        }

        /// <summary>
        /// The values at a dotted path; arrays met on the way are walked element by element, and an
        /// array at the end yields itself and its elements. A missing field yields nothing.
        /// </summary>
        public static IEnumerable<BsonValue> ValuesAt(BsonValue value, string path)
        {
            int dot = path.IndexOf('.');
            string head = dot < 0 ? path : path.Substring(0, dot);
            if (value.IsBsonArray)
            {
                foreach (BsonValue item in value.AsBsonArray)
                    if (item.IsBsonDocument)
                        foreach (BsonValue found in ValuesAt(item, path))
                            yield return found;
                yield break;
            }
            if (!value.IsBsonDocument || !value.AsBsonDocument.TryGetValue(head, out BsonValue child))
                yield break;
            if (dot >= 0)
            {
                foreach (BsonValue found in ValuesAt(child, path.Substring(dot + 1)))
                    yield return found;
                yield break;
            }
            yield return child;
            if (child.IsBsonArray)
                foreach (BsonValue item in child.AsBsonArray)
                    yield return item;
        }

        private static CommandException BadValue(string message) => new CommandException(2, "BadValue", message);

        /// <summary>
        /// Required is true for clauses every match must meet (top level or under $and only): only
        /// there may a $near stand, and only such a geo clause narrows the candidates.
        /// </summary>
        private Func<BsonDocument, bool> CompileDocument(BsonDocument filter, bool required)
        {
            var parts = new List<Func<BsonDocument, bool>>();
            foreach (BsonElement element in filter)
            {
                switch (element.Name)
                {
                    case "$and":
                        parts.Add(AllOf(CompileList(element, required)));
                        break;
                    case "$or":
                        var alternatives = CompileList(element, false);
                        parts.Add(d => alternatives.Any(p => p(d)));
                        break;
                    case "$text":
                        parts.Add(CompileText(element.Value));
                        break;
                    default:
                        if (element.Name.StartsWith("$"))
                            throw BadValue($"unknown top level operator: {element.Name} (not served by this stand-in)");
                        parts.Add(CompileField(element.Name, element.Value, required));
                        break;
                }
            }
            return AllOf(parts);
        }

        private static Func<BsonDocument, bool> AllOf(List<Func<BsonDocument, bool>> parts) => d => parts.All(p => p(d));

        private List<Func<BsonDocument, bool>> CompileList(BsonElement element, bool required)
        {
            if (!element.Value.IsBsonArray || element.Value.AsBsonArray.Count == 0)
                throw BadValue("$and/$or/$nor must be a nonempty array");
            return element.Value.AsBsonArray.Select(v => v.IsBsonDocument ? CompileDocument(v.AsBsonDocument, required) : throw BadValue($"{element.Name} argument's entries must be objects")).ToList();
        }

        /// <summary>
        /// A value that is a document starting with an operator is a set of operators, a BSON
        /// regular expression is a regex test, and any other value is an equality test.
        /// </summary>
        private Func<BsonDocument, bool> CompileField(string path, BsonValue value, bool required)
        {
            if (value.IsBsonRegularExpression)
                return RegexTest(path, value.AsBsonRegularExpression.Pattern, value.AsBsonRegularExpression.Options);
            BsonDocument operators = value.IsBsonDocument ? value.AsBsonDocument : null;
            if (operators == null || operators.ElementCount == 0 || !operators.GetElement(0).Name.StartsWith("$"))
                return Equality(path, value);
            var parts = new List<Func<BsonDocument, bool>>();
            foreach (BsonElement op in operators)
            {
                switch (op.Name)
                {
                    case "$eq":
                        parts.Add(Equality(path, op.Value));
                        break;
                    case "$in":
                        if (!op.Value.IsBsonArray)
                            throw BadValue("$in needs an array");
                        var any = op.Value.AsBsonArray.Select(v => v.IsBsonRegularExpression ? RegexTest(path, v.AsBsonRegularExpression.Pattern, v.AsBsonRegularExpression.Options) : Equality(path, v)).ToList();
                        parts.Add(d => any.Any(p => p(d)));
                        break;
                    case "$regex":
                        BsonValue options = operators.GetValue("$options", "");
                        if (op.Value.IsBsonRegularExpression)
                            parts.Add(RegexTest(path, op.Value.AsBsonRegularExpression.Pattern, op.Value.AsBsonRegularExpression.Options + options.AsString));
                        else if (op.Value.IsString)
                            parts.Add(RegexTest(path, op.Value.AsString, options.AsString));
                        else
                            throw BadValue("$regex has to be a string");
                        break;
                    case "$options":
                        if (!operators.Contains("$regex"))
                            throw BadValue("$options needs a $regex");
                        break;
                    case "$near":
                    case "$nearSphere":
                        if (!required || hasNear)
                            throw BadValue("geo near expressions are allowed only once, at the top level or inside $and");
                        parts.Add(CompileNear(path, op.Value, operators));
                        break;
                    case "$maxDistance":
                    case "$minDistance":
                        if (!operators.Contains("$near") && !operators.Contains("$nearSphere"))
                            throw BadValue($"{op.Name} needs a $near");
                        break;
                    case "$geoWithin":
                        Geometry area = GeoJson.Parse(GeometryArgument(op));
                        if (!(area is Polygon || area is MultiPolygon))
                            throw BadValue("$geoWithin needs a Polygon or MultiPolygon $geometry");
                        UseIndex(path, area.EnvelopeInternal, required);
                        parts.Add(GeoTest(path, area.Covers));
                        break;
                    case "$geoIntersects":
                        Geometry shape = GeoJson.Parse(GeometryArgument(op));
                        UseIndex(path, shape.EnvelopeInternal, required);
                        parts.Add(GeoTest(path, shape.Intersects));
                        break;
                    default:
                        throw BadValue($"unknown operator: {op.Name} (not served by this stand-in)");
                }
            }
            return AllOf(parts);
        }

        private void UseIndex(string path, Envelope area, bool required)
        {
            if (required && indexedPath == null)
            {
                indexedPath = path;
                indexedArea = area;
            }
        }

        private static Func<BsonDocument, bool> Equality(string path, BsonValue wanted)
        {
            if (wanted.IsBsonNull)
                return d => !ValuesAt(d, path).Any() || ValuesAt(d, path).Any(v => v.IsBsonNull);
            return d => ValuesAt(d, path).Any(v => v.IsNumeric && wanted.IsNumeric ? v.ToDouble() == wanted.ToDouble() : v.Equals(wanted));
        }

        /// <summary>
        /// Options i, m, s and x map to the .NET ones; inline ones such as "(?i)" work as written.
        /// </summary>
        private static Func<BsonDocument, bool> RegexTest(string path, string pattern, string options)
        {
            RegexOptions flags = RegexOptions.CultureInvariant;
            foreach (char c in options)
            {
                switch (c)
                {
                    case 'i': flags |= RegexOptions.IgnoreCase; break;
                    case 'm': flags |= RegexOptions.Multiline; break;
                    case 's': flags |= RegexOptions.Singleline; break;
                    case 'x': flags |= RegexOptions.IgnorePatternWhitespace; break;
                    default: throw BadValue($"invalid flag in regex options: {c}");
                }
            }
            Regex regex;
            try
            {
                regex = new Regex(pattern, flags);
            }
            catch (ArgumentException ex)
            {
                throw new CommandException(51091, "Location51091", "Regular expression is invalid: " + ex.Message);
            }
            return d => ValuesAt(d, path).Any(v => v.IsString && regex.IsMatch(v.AsString));
        }

        private static BsonValue GeometryArgument(BsonElement op)
        {
            if (!op.Value.IsBsonDocument || !op.Value.AsBsonDocument.Contains("$geometry"))
                throw BadValue($"{op.Name} needs a $geometry (the only form served by this stand-in)");
            return op.Value["$geometry"];
        }

        private static Func<BsonDocument, bool> GeoTest(string path, Func<Geometry, bool> test)
        {
            return d => ValuesAt(d, path).Select(GeoJson.Stored).Any(g => g != null && test(g));
        }

        /// <summary>
        /// {$near: {$geometry: Point, $maxDistance, $minDistance}} (or the distances beside $near), in
        /// metres on the sphere; a stored shape counts as distance 0 when it holds the point.
        /// </summary>
        private Func<BsonDocument, bool> CompileNear(string path, BsonValue near, BsonDocument operators)
        {
            if (!near.IsBsonDocument || !near.AsBsonDocument.Contains("$geometry"))
                throw BadValue("$near needs a GeoJSON Point $geometry (the only form served by this stand-in)");
            BsonDocument spec = near.AsBsonDocument;
            if (!(GeoJson.Parse(spec["$geometry"]) is Point point))
                throw BadValue("$near needs a GeoJSON Point $geometry");
            double max = spec.GetValue("$maxDistance", operators.GetValue("$maxDistance", double.PositiveInfinity)).ToDouble();
            double min = spec.GetValue("$minDistance", operators.GetValue("$minDistance", 0.0)).ToDouble();
            if (max < 0 || min < 0)
                throw BadValue("$maxDistance and $minDistance must be non-negative");
            if (collection != null && !collection.GeoFields.Contains(path))
                throw new CommandException(291, "NoQueryExecutionPlans", "error processing query: planner returned error :: caused by :: unable to find index for $geoNear query");
            Envelope reach = GeoJson.Reach(point, max);
            hasNear = true;
            UseIndex(path, reach, true);
            return d =>
            {
                Geometry shape = ValuesAt(d, path).Select(GeoJson.Stored).FirstOrDefault(g => g != null);
                if (shape == null || !reach.Intersects(shape.EnvelopeInternal))
                    return false;
                lastDistance = GeoJson.DistanceMetres(point, shape);
                return lastDistance >= min && lastDistance <= max;
            };
        }

        /// <summary>
        /// {$search: "..."}: matches when any search word is a whole word (ignoring case) of a string
        /// field covered by the text index ("$**": every string field), every "quoted phrase" appears,
        /// and no -negated word appears. No stemming and no stop-word list.
        /// </summary>
        private Func<BsonDocument, bool> CompileText(BsonValue text)
        {
            if (!text.IsBsonDocument || !text.AsBsonDocument.Contains("$search") || !text["$search"].IsString)
                throw BadValue("$text needs a $search string");
            BsonDocument key = collection?.TextIndexKey;
            if (collection != null && key == null)
                throw new CommandException(27, "IndexNotFound", "text index required for $text query");
            string search = text["$search"].AsString;
            var phrases = Regex.Matches(search, "\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value.ToLowerInvariant()).Where(p => p.Trim().Length > 0).ToList();
            string rest = Regex.Replace(search, "\"[^\"]*\"", " ");
            var negated = new HashSet<string>(Regex.Matches(rest, @"(?<=^|\s)-([\p{L}\p{N}]+)").Cast<Match>().Select(m => m.Groups[1].Value.ToLowerInvariant()));
            var words = new HashSet<string>(Words(Regex.Replace(rest, @"(?<=^|\s)-[\p{L}\p{N}]+", " ")).Concat(phrases.SelectMany(Words)));
            bool all = key == null || key.Contains("$**");
            var fields = key == null ? new List<string>() : key.Where(e => e.Value == "text").Select(e => e.Name).ToList();
            return d =>
            {
                HashSet<string> present = all ? wordCache.GetValue(d, x => new HashSet<string>(Strings(x).SelectMany(Words))) : new HashSet<string>(fields.SelectMany(f => StringsAt(d, f)).SelectMany(Words));
                if (!words.Any(present.Contains) || negated.Any(present.Contains))
                    return false;
                if (phrases.Count == 0)
                    return true;
                var strings = (all ? Strings(d) : fields.SelectMany(f => StringsAt(d, f))).Select(s => s.ToLowerInvariant()).ToList();
                return phrases.All(p => strings.Any(s => s.Contains(p)));
            };
        }

        private static IEnumerable<string> Words(string text) => Regex.Matches(text.ToLowerInvariant(), @"[\p{L}\p{N}]+").Cast<Match>().Select(m => m.Value);

        private static IEnumerable<string> StringsAt(BsonDocument document, string path) => ValuesAt(document, path).SelectMany(Strings);

        private static IEnumerable<string> Strings(BsonValue value)
        {
            if (value.IsString)
                return new[] { value.AsString };
            if (value.IsBsonDocument)
                return value.AsBsonDocument.Values.SelectMany(Strings);
            if (value.IsBsonArray)
                return value.AsBsonArray.SelectMany(Strings);
            return Enumerable.Empty<string>();
        }
    }
}
