/*
 * Groups several task results into one result, kept in insertion order in a list and exposed
 * through an indexer, Count, a copied array and enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace DORSANEX.Core.ImportExport;

/// <summary>
/// XmlInclude registers the fail, id and empty result types so XmlSerializer accepts them where the
/// base result type is expected.
/// </summary>
[XmlType("results"), XmlInclude(typeof(XmlTaskResultFail)), XmlInclude(typeof(XmlTaskResultId)), XmlInclude(typeof(XmlTaskEmptyResult))]
public class XmlTaskResultCollection : XmlTaskResultBase, IEnumerable<XmlTaskResultBase>
{
    [XmlArray]
    private List<XmlTaskResultBase> results = new List<XmlTaskResultBase>();

    public XmlTaskResultCollection()
    {
    }

    public XmlTaskResultCollection(IEnumerable<XmlTaskResultBase> results)
    {
        // ToList copies the input, so later changes to the source sequence do not reach the
        // collection; a null sequence throws.
        this.results = results.ToList();
    }

    public XmlTaskResultBase this[int index]
    {
        get
        {
            return this.results[index];
        }
    }

    [XmlIgnore]
    public int Count
    {
        get { return results.Count; }
    }

    public void Add(XmlTaskResultBase result)
    {
        this.results.Add(result);
    }

    public XmlTaskResultBase[] GetResultsList()
    {
        return results.ToArray();
    }

    public IEnumerator<XmlTaskResultBase> GetEnumerator()
    {
        return results.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return results.GetEnumerator();
    }
}
