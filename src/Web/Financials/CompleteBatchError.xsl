<?xml version="1.0" encoding="utf-8"?>
<!-- Why a batch could not be completed: one row per Error element of the form's error XML
     (<CompleteBatchErrors><Error DepositUid="..." Batch="..." Message="..."/></CompleteBatchErrors>),
     the batch linked to its deposit. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="no"/>
  <xsl:param name="ForPrinting"/>
  <xsl:template match="/CompleteBatchErrors">
    <div class="caption">The batch cannot be completed:</div>
    <table border="0" width="100%" class="std">
      <tr class="caption"><td>Batch</td><td>Error</td></tr>
      <xsl:for-each select="Error">
        <tr valign="top">
          <td><a href="#" onclick="cyviRix.CompleteBatchExternalHandler.HandleDepositClick('{@DepositUid}'); return false;"><xsl:value-of select="@Batch"/></a></td>
          <td><xsl:value-of select="@Message"/></td>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>
</xsl:stylesheet>
