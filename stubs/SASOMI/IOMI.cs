/*
 * Stand-in for the metadata server's client interface (SASOMI). The metadata server is not on
 * these machines; this interface has the five calls ITRM Gallery makes, with the same call
 * shapes, and MetadataRepository answers them from an XML file.
 */
namespace SASOMI
{
    /// <summary>
    /// The metadata server calls ITRM Gallery makes. Requests and replies are XML strings; a
    /// failed call throws.
    /// </summary>
    public interface IOMI
    {
        /// <summary>
        /// Lists the objects of <paramref name="type"/> in repository <paramref name="reposId"/>
        /// as <c>&lt;Objects&gt;</c>, filtered by the XMLSelect search in <paramref name="options"/>.
        /// Type RepositoryBase lists the repositories themselves.
        /// </summary>
        void GetMetadataObjects(string reposId, string type, out string objects, string ns, int flags, string options);

        /// <summary>
        /// Reads the object named by type and Id in <paramref name="inMetadata"/>, with the
        /// associations the request lists (or the object's usual ones when it lists none).
        /// </summary>
        void GetMetadata(string inMetadata, out string outMetadata, string ns, int flags, string options);

        /// <summary>Runs a request given as XML, such as <c>&lt;GetMetadataObjects&gt;</c>.</summary>
        void DoRequest(string inRequest, out string outResponse);

        /// <summary>
        /// Replaces attributes of existing objects. <paramref name="inMetadata"/> is one or more
        /// sibling elements, each naming an object by its Id.
        /// </summary>
        void UpdateMetadata(string inMetadata, out string outMetadata, string ns, int flags, string options);

        /// <summary>
        /// Adds the object in <paramref name="inMetadata"/>, and the new objects nested in it, to
        /// repository <paramref name="reposId"/>; the reply is the object with its new Id.
        /// </summary>
        void AddMetadata(string inMetadata, string reposId, out string outMetadata, string ns, int flags, string options);
    }
}
