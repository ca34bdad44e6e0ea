/*
 * Stand-in for the metadata server, which is not on these machines. It keeps the metadata objects
 * in one XML file and answers the IOMI calls ITRM Gallery makes from them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SASOMI
{
    /// <summary>
    /// A metadata server kept in an XML file. The file's root is &lt;Repositories&gt;, holding a
    /// &lt;Repository Id=".." Name=".." NextId=".."&gt; per repository. Each object is stored as
    /// an element carrying its attributes, and its associations as child elements holding the
    /// associated objects, the way replies show them:
    /// SoftwareComponent/SoftwareTrees/Tree, Tree/SubTrees/Tree, Tree/Members/Document,
    /// Document/Notes/TextStore and Document/Extensions/Extension. The inverse associations
    /// ParentTree and Trees are read from where an object is stored. The ns, flags and options
    /// arguments are accepted and not used, except for the XMLSelect search in options.
    /// </summary>
    public class MetadataRepository : IOMI
    {
        /// <summary>Inverse association, and the association of the owner that holds the object.</summary>
        private static readonly Dictionary<string, string> _inverses = new Dictionary<string, string>
        {
            ["ParentTree"] = "SubTrees",
            ["Trees"] = "Members",
        };

        /// <summary>The associations GetMetadata returns when the request names none.</summary>
        private static readonly Dictionary<string, string[]> _defaultAssociations = new Dictionary<string, string[]>
        {
            ["SoftwareComponent"] = new[] { "SoftwareTrees" },
            ["Tree"] = new[] { "SubTrees", "Members" },
            ["Document"] = new[] { "Notes", "Extensions" },
        };

        private readonly string _filePath;
        private readonly XDocument _document;

        /// <summary>Loads the repositories from <paramref name="filePath"/>, where changes are saved.</summary>
        public MetadataRepository(string filePath)
        {
            _filePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
            _document = XDocument.Load(filePath);
            if (_document.Root.Name != "Repositories")
            {
                throw new InvalidDataException($"{filePath}: the root element must be <Repositories>.");
            }
        }

        /// <inheritdoc/>
        public void GetMetadataObjects(string reposId, string type, out string objects, string ns, int flags, string options)
        {
            XElement optionsElement = string.IsNullOrWhiteSpace(options) ? null : XElement.Parse(options);
            objects = Serialize(FindObjects(reposId, type, optionsElement));
        }

        /// <inheritdoc/>
        public void GetMetadata(string inMetadata, out string outMetadata, string ns, int flags, string options)
        {
            XElement request = XElement.Parse(inMetadata);
            XElement stored = FindObject(request.Name.LocalName, IdOf(request));
            XElement reply = Shallow(stored);

            IEnumerable<XElement> associations = request.Elements();
            if (!request.HasElements && _defaultAssociations.TryGetValue(stored.Name.LocalName, out string[] names))
            {
                associations = names.Select(name => new XElement(name));
            }
            foreach (XElement association in associations)
            {
                string search = (string)association.Attribute("search");
                Func<XElement, bool> test = string.IsNullOrEmpty(search) ? (_ => true) : SearchFilter.ParseCondition(search);
                reply.Add(new XElement(association.Name,
                                       Related(stored, association.Name.LocalName).Where(test).Select(Shallow)));
            }
            outMetadata = Serialize(reply);
        }

        /// <inheritdoc/>
        public void DoRequest(string inRequest, out string outResponse)
        {
            XElement request = XElement.Parse(inRequest);
            if (request.Name != "GetMetadataObjects")
            {
                throw new NotSupportedException($"Unsupported request <{request.Name}>.");
            }
            XElement objects = FindObjects(Required(request, "ReposId"), Required(request, "Type"), request.Element("Options"));
            outResponse = Serialize(new XElement("GetMetadataObjects", objects));
        }

        /// <inheritdoc/>
        public void UpdateMetadata(string inMetadata, out string outMetadata, string ns, int flags, string options)
        {
            // The request is a run of sibling elements, so it gets a root before parsing. Every
            // object is found before anything changes, so an unknown id changes nothing.
            XElement fragment = XElement.Parse("<Update>" + inMetadata + "</Update>");
            var changes = fragment.Elements()
                                  .Select(change => (Change: change, Stored: FindObject(change.Name.LocalName, IdOf(change))))
                                  .ToList();
            if (changes.Count == 0)
            {
                throw new ArgumentException("The update names no objects.", nameof(inMetadata));
            }

            foreach (var (change, stored) in changes)
            {
                foreach (XAttribute attribute in change.Attributes().Where(a => !IsIdAttribute(a)))
                {
                    stored.SetAttributeValue(attribute.Name, attribute.Value);
                }
            }
            Save();
            outMetadata = string.Concat(changes.Select(c => Serialize(Shallow(c.Stored))));
        }

        /// <inheritdoc/>
        public void AddMetadata(string inMetadata, string reposId, out string outMetadata, string ns, int flags, string options)
        {
            XElement request = XElement.Parse(inMetadata);
            XElement repository = FindRepository(reposId);

            // A reference (ObjRef) under the new object's ParentTree or Trees names the object it is
            // filed under: a Document's Trees puts it in that Tree's Members. Without one, the new
            // object is kept directly in the repository.
            XElement[] references = request.Elements()
                                           .Where(association => _inverses.ContainsKey(association.Name.LocalName))
                                           .SelectMany(association => association.Elements())
                                           .ToArray();
            if (references.Length > 1)
            {
                throw new NotSupportedException($"A new {request.Name} can be filed in only one place.");
            }
            XElement holder = repository;
            if (references.Length == 1)
            {
                XElement owner = FindObject(references[0].Name.LocalName, (string)references[0].Attribute("ObjRef"));
                string holding = _inverses[references[0].Parent.Name.LocalName];
                holder = owner.Element(holding) ?? new XElement(holding);
                if (holder.Parent == null)
                {
                    owner.Add(holder);
                }
            }
            XElement added = CreateObject(request, repository);
            holder.Add(added);
            Save();
            outMetadata = Serialize(added);
        }

        /// <summary>
        /// The objects associated with a stored object: the contents of its association element,
        /// or for ParentTree and Trees, the object whose SubTrees or Members hold it.
        /// </summary>
        internal static IEnumerable<XElement> Related(XElement stored, string association)
        {
            if (_inverses.TryGetValue(association, out string holding))
            {
                XElement container = stored.Parent;
                return container != null && container.Name == holding && container.Parent != null
                    ? new[] { container.Parent }
                    : Enumerable.Empty<XElement>();
            }
            return stored.Element(association)?.Elements() ?? Enumerable.Empty<XElement>();
        }

        /// <summary>Builds the &lt;Objects&gt; reply listing the objects of a type that pass the XMLSelect search.</summary>
        private XElement FindObjects(string reposId, string type, XElement options)
        {
            string search = (string)options?.Element("XMLSelect")?.Attribute("search");
            Func<XElement, bool> test = string.IsNullOrEmpty(search) ? (_ => true) : SearchFilter.ParseSelect(search);

            if (type == "RepositoryBase")
            {
                return new XElement("Objects",
                                    _document.Root.Elements("Repository")
                                             .Select(r => new XElement("RepositoryBase", r.Attribute("Id"), r.Attribute("Name")))
                                             .Where(test));
            }
            return new XElement("Objects",
                                FindRepository(reposId).Descendants(type)
                                                       .Where(e => e.Attribute("Id") != null)
                                                       .Where(test)
                                                       .Select(Shallow));
        }

        /// <summary>
        /// Makes the stored form of a new object and of the new objects nested in it, each with a
        /// new id. ParentTree and Trees are left out: AddMetadata reads them on the added object.
        /// </summary>
        private XElement CreateObject(XElement request, XElement repository)
        {
            if (request.Attribute("ObjRef") != null)
            {
                throw new NotSupportedException($"A reference to a {request.Name} is only supported under the added object's ParentTree or Trees.");
            }
            XElement stored = new XElement(request.Name,
                                           new XAttribute("Id", NewId(repository)),
                                           request.Attributes().Where(a => !IsIdAttribute(a)));
            foreach (XElement association in request.Elements().Where(a => !_inverses.ContainsKey(a.Name.LocalName)))
            {
                stored.Add(new XElement(association.Name, association.Elements().Select(child => CreateObject(child, repository))));
            }
            return stored;
        }

        /// <summary>Gives the next id of a repository: the part of its id after the dot, then AA and a counter.</summary>
        private string NewId(XElement repository)
        {
            string prefix = ((string)repository.Attribute("Id")).Split('.').Last();
            int next = (int?)repository.Attribute("NextId") ?? 1;
            string id;
            do
            {
                id = string.Format(CultureInfo.InvariantCulture, "{0}.AA{1:D6}", prefix, next++);
            }
            while (_document.Root.Descendants().Any(e => (string)e.Attribute("Id") == id));
            repository.SetAttributeValue("NextId", next);
            return id;
        }

        private XElement FindRepository(string reposId) =>
            _document.Root.Elements("Repository").FirstOrDefault(r => (string)r.Attribute("Id") == reposId)
            ?? throw new KeyNotFoundException($"No repository with Id '{reposId}'.");

        private XElement FindObject(string type, string id) =>
            _document.Root.Descendants(type).FirstOrDefault(e => (string)e.Attribute("Id") == id)
            ?? throw new KeyNotFoundException($"No {type} with Id '{id}'.");

        /// <summary>The id a request names, written Id or ID.</summary>
        private static string IdOf(XElement request)
        {
            string id = request.Attributes().FirstOrDefault(IsIdAttribute)?.Value;
            return string.IsNullOrEmpty(id) ? throw new FormatException($"<{request.Name}> has no Id.") : id;
        }

        private static bool IsIdAttribute(XAttribute attribute) =>
            string.Equals(attribute.Name.LocalName, "Id", StringComparison.OrdinalIgnoreCase);

        private static string Required(XElement request, string name)
        {
            string value = request.Element(name)?.Value;
            return string.IsNullOrEmpty(value) ? throw new FormatException($"<{request.Name}> has no <{name}>.") : value;
        }

        /// <summary>A copy of an object's attributes without its associations.</summary>
        private static XElement Shallow(XElement stored) => new XElement(stored.Name, stored.Attributes());

        private static string Serialize(XElement element) => element.ToString(SaveOptions.DisableFormatting);

        private void Save() => _document.Save(_filePath);
    }
}
