/*
 * Commits a Revit transaction through a failures preprocessor that removes warnings while the
 * commit runs. CommitTransaction builds a FailuresPreprocessor that holds either no ids, meaning
 * delete every warning, or a given id list. It installs the preprocessor in the transaction's
 * FailureHandlingOptions and commits with those options. During the commit Revit calls
 * PreprocessFailures, which deletes all warnings or only those whose definition id is in the list.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class TransactionExtend
    {
        /// <summary>
        /// true commits through the warning-deleting path; false calls plain Commit with the
        /// transaction's existing failure handling.
        /// </summary>
        public static void CommitTransaction(this Transaction trans, bool deleteWarning)
        {
            if (deleteWarning)
            {
                // With no argument, this call resolves to the list overload with failureIdList set
                // to null, not back to this bool overload, so every warning is deleted.
                trans.CommitTransaction();
            }
            else trans.Commit();
        }

        /// <summary>
        /// 提交Revit事务，并且删除指定的警告项
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="failureIdList">警告项的ID列表</param>
        public static void CommitTransaction(this Transaction trans, List<FailureDefinitionId> failureIdList = null)
        {
            IFailuresPreprocessor preproccessor = null;
            // A null list and an empty list behave the same way, because the preprocessor treats
            // zero ids as "delete all".
            if (failureIdList == null)
            {
                preproccessor = new FailuresPreprocessor();
            }
            else
            {
                preproccessor = new FailuresPreprocessor(failureIdList);
            }
            FailureHandlingOptions failOptions = trans.GetFailureHandlingOptions();
            failOptions.SetFailuresPreprocessor(preproccessor);
            // The preprocessor is stored on the transaction and is also carried in the options
            // passed to Commit.
            trans.SetFailureHandlingOptions(failOptions);

            trans.Commit(failOptions);
        }
    }

    public class FailuresPreprocessor : IFailuresPreprocessor
    {
        private List<FailureDefinitionId> _failureIdList = new List<FailureDefinitionId>();

        /// <summary>
        /// 删除所有警告
        /// </summary>
        public FailuresPreprocessor()
        {
            //no choice by default all warning will be deleted.
        }

        /// <summary>
        /// 删除指定的警告
        /// </summary>
        /// <param name="id"></param>
        public FailuresPreprocessor(FailureDefinitionId id)
        {
            this._failureIdList.Add(id);
        }

        public FailuresPreprocessor(List<FailureDefinitionId> idList)
        {
            // The caller's list is kept by reference, so later changes to it change which warnings
            // get deleted.
            _failureIdList = idList;
        }

        FailureProcessingResult IFailuresPreprocessor.PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            IList<FailureMessageAccessor> failMesseageList = failuresAccessor.GetFailureMessages();

            //删除所有警告
            if (this._failureIdList.Count == 0)
            {
                // DeleteAllWarnings removes warnings only; errors in the same batch are left for
                // Revit to handle.
                failuresAccessor.DeleteAllWarnings();
            }
            else//删除指定警告
            {
                foreach (FailureMessageAccessor failMesseage in failMesseageList)
                {
                    FailureDefinitionId failId = failMesseage.GetFailureDefinitionId();

                    // Messages are matched to the list by definition id using ==. Warnings that do
                    // not match stay in place.
                    if (_failureIdList.Exists(p => p == failId))
                    {
                        failuresAccessor.DeleteWarning(failMesseage);
                    }
                }
            }

            // A new FailureProcessingResult holds the enum's zero value. It is returned whether or
            // not anything was deleted.
            FailureProcessingResult processResult = new FailureProcessingResult();
            return processResult;
        }
    }
}
