/*
 * Stand-in for Intel's iSCT native connect library (iSCTConnect) and the iSCT service behind it,
 * which are Windows-only and can't be had here. Not Intel's code: a plain replacement, written from
 * the callers in src/cs_code/iSCTConnect_CLR, that lets the library run.
 *
 * The service's records are kept in the folder "isct-state" in the current directory, one file a
 * record, named by the decimal number of its _iSCT_CONFIG_ID and holding the record's raw bytes as the
 * library's struct lays them out. The folder stands for the running service: without it, both calls
 * answer ISCT_CONFIG_STATUS_UNABLE_TO_OPEN_PIPE.
 */
#include <stdint.h>
#include <stdio.h>
#include <time.h>
#include <sys/stat.h>

#define ISCT_STATE_DIR "isct-state"

/* ISCT_CONFIG_STATUS */
enum
{
	ISCT_CONFIG_STATUS_OK = 0,
	ISCT_CONFIG_STATUS_FAILED = 1,
	ISCT_CONFIG_STATUS_INVALID_PARAMETER = 2,
	ISCT_CONFIG_STATUS_UNABLE_TO_OPEN_PIPE = 3,
	ISCT_CONFIG_STATUS_INVALID_DATA = 9,
	ISCT_CONFIG_STATUS_INVALID_ERROR_CODE = 12,
	ISCT_CONFIG_STATUS_NO_MORE_DATA = 13
};

/* _iSCT_CONFIG_ID: each feature's previous error follows its last one */
enum
{
	ISCT_CONFIG_PW_LAST_ERROR = 0,
	ISCT_CONFIG_ND_LAST_ERROR = 2,
	ISCT_CONFIG_RW_LAST_ERROR = 4
};

typedef struct _ISCT_ERROR_DATA
{
	int64_t ErrorTimeStamp;
	int32_t ErrorCode;
} ISCT_ERROR_DATA;

static int isctServiceRunning(void)
{
	struct stat st;
	return stat(ISCT_STATE_DIR, &st) == 0 && S_ISDIR(st.st_mode);
}

static void isctRecordPath(char *pPath, size_t nPathLength, int nConfigID)
{
	snprintf(pPath, nPathLength, ISCT_STATE_DIR "/%d", nConfigID);
}

int isctAccess(int nConfigID, void *pClientData, int32_t nClientDataLength, void *pServerData, int32_t nServerDataLength, int nDirection)
{
	char path[64];
	FILE *pFile;
	long nSize;
	size_t nRead;

	(void)pClientData;
	(void)nClientDataLength;
	(void)nDirection;
	if (!isctServiceRunning())
		return ISCT_CONFIG_STATUS_UNABLE_TO_OPEN_PIPE;
	if (pServerData == NULL || nServerDataLength <= 0)
		return ISCT_CONFIG_STATUS_INVALID_PARAMETER;

	isctRecordPath(path, sizeof(path), nConfigID);
	pFile = fopen(path, "rb");
	if (pFile == NULL)
		return ISCT_CONFIG_STATUS_NO_MORE_DATA;
	fseek(pFile, 0, SEEK_END);
	nSize = ftell(pFile);
	if (nSize != nServerDataLength)
	{
		fclose(pFile);
		return ISCT_CONFIG_STATUS_INVALID_DATA;
	}
	rewind(pFile);
	nRead = fread(pServerData, 1, (size_t)nServerDataLength, pFile);
	fclose(pFile);
	return nRead == (size_t)nServerDataLength ? ISCT_CONFIG_STATUS_OK : ISCT_CONFIG_STATUS_FAILED;
}

unsigned int isctSetExternalErrorCode(int nErrorCode)
{
	char lastPath[64];
	char previousPath[64];
	ISCT_ERROR_DATA errorData = { 0 };
	FILE *pFile;
	int nLastID;

	if (!isctServiceRunning())
		return ISCT_CONFIG_STATUS_UNABLE_TO_OPEN_PIPE;
	if (nErrorCode >= 1000 && nErrorCode <= 1999)
		nLastID = ISCT_CONFIG_PW_LAST_ERROR;
	else if (nErrorCode >= 2000 && nErrorCode <= 2999)
		nLastID = ISCT_CONFIG_ND_LAST_ERROR;
	else if (nErrorCode >= 3000 && nErrorCode <= 3999)
		nLastID = ISCT_CONFIG_RW_LAST_ERROR;
	else
		return ISCT_CONFIG_STATUS_INVALID_ERROR_CODE;

	/* the last error becomes the previous one (where there is a last one) */
	isctRecordPath(lastPath, sizeof(lastPath), nLastID);
	isctRecordPath(previousPath, sizeof(previousPath), nLastID + 1);
	rename(lastPath, previousPath);

	errorData.ErrorTimeStamp = (int64_t)time(NULL);
	errorData.ErrorCode = nErrorCode;
	pFile = fopen(lastPath, "wb");
	if (pFile == NULL)
		return ISCT_CONFIG_STATUS_FAILED;
	fwrite(&errorData, sizeof(errorData), 1, pFile);
	fclose(pFile);
	return ISCT_CONFIG_STATUS_OK;
}
